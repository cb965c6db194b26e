/*
 * Lists the Uses attributes: bt as a string and six YesNoType flags, each starting at n.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "Uses")]
    [DataContract(Name = "Uses", Namespace = "")]
    public class Uses
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "bt")]
        public string bt;

        /// <summary>
        /// XmlSerializer calls the constructor, so these n defaults apply there, but a
        /// data-contract read does not run initializers, so an absent flag becomes the enum's zero
        /// value. Because the flags are enums, XmlSerializer writes all six on every Uses element.
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "pi")]
        public YesNoType pi = YesNoType.n;

        [XmlAttribute]
        [DataMember(Name = "pa")]
        public YesNoType pa = YesNoType.n;

        [XmlAttribute]
        [DataMember(Name = "pfa")]
        public YesNoType pfa = YesNoType.n;

        [XmlAttribute]
        [DataMember(Name = "bio")]
        public YesNoType bio = YesNoType.n;

        [XmlAttribute]
        [DataMember(Name = "pin")]
        public YesNoType pin = YesNoType.n;

        [XmlAttribute]
        [DataMember(Name = "otp")]
        public YesNoType otp = YesNoType.n;
    }
}
