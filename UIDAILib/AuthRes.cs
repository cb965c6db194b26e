/*
 * Holds the attributes of an AuthRes element and has no child content. All fields except ret are
 * plain strings, so no value is parsed or checked apart from that enum.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "AuthRes")]
    [DataContract(Name = "AuthRes", Namespace = "")]
    public class AuthRes
    {
        /// <summary>
        /// Because ret is a YesNoType, XmlSerializer parses the attribute by enum member name and
        /// throws on text matching no member. An absent attribute leaves the enum's zero value.
        /// </summary>
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "ret")]
        public YesNoType ret;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "code")]
        public string code;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "txn")]
        public string txn;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "err")]
        public string err;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ts")]
        public string ts;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "actn")]
        public string actn;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "info")]
        public string info;
    }
}
