/*
 * Models a KycRes element. The header values are string attributes, while Rar and UidData are
 * child elements. Here ret is a plain string, so any text is accepted, unlike the enum-typed ret
 * of AuthRes. The nested UidData carries the Poi, Poa, LData and Pht content.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "KycRes")]
    [DataContract(Name = "KycRes", Namespace = "")]
    public class KycRes
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ret")]
        public string ret;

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
        [DataMember(EmitDefaultValue = true, Name = "ttl")]
        public string ttl;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "actn")]
        public string actn;

        /// <summary>
        /// Rar is read and written as a string element, and its text is stored without decoding or
        /// parsing.
        /// </summary>
        [XmlElement(ElementName = "Rar")]
        [DataMember(EmitDefaultValue = true, Name = "rar")]
        public string rar;

        [XmlElement(ElementName = "UidData")]
        [DataMember(EmitDefaultValue = true, Name = "uidData")]
        public UidData uidData;
    }
}
