/*
 * Represents one Bio element: the type and posh enums become attributes, and the value string
 * becomes the element's text content.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "Bio")]
    [DataContract(Name = "Bio", Namespace = "")]
    public class Bio
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "type")]
        public BiometricType type;

        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "posh")]
        public BiometricPosition posh;

        /// <summary>
        /// XmlText places this string between the element's tags; under the data contract it
        /// becomes a child element named value instead.
        /// </summary>
        [XmlText]
        [DataMember(EmitDefaultValue = true, Name = "value")]
        public string value;
    }
}
