/*
 * Holds one biometric capture. Position and type are enum attributes and the content is a
 * biometricContent child element. Only XmlSerializer markers are present, so no data contract is
 * declared for it.
 */
using System.Xml.Serialization;

namespace MANTRALib
{
    using UIDAILib;

    public class BiometricData
    {
        [XmlAttribute]
        public BiometricPosition position;

        [XmlAttribute]
        public BiometricType type;

        [XmlElement(ElementName = "biometricContent")]
        public string biometricContent;
    }
}
