/*
 * Models a Resp element made of string status and result attributes plus one binary kycRes child
 * element; nothing here interprets any value.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "Resp")]
    [DataContract(Name = "Resp", Namespace = "")]
    public class Resp
    {
        /// <summary>
        /// As a byte array, kycRes is written as base64 text and decoded back to raw bytes on read.
        /// The bytes are not parsed here, and XmlSerializer omits the element when the array is
        /// null.
        /// </summary>
        [XmlElement(ElementName = "kycRes")]
        [DataMember(EmitDefaultValue = true, Name = "kycRes")]
        public byte[] kycRes;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "status")]
        public string status;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ko")]
        public string ko;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "code")]
        public string code;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "txn")]
        public string txn;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ts")]
        public string ts;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "err")]
        public string err;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ret")]
        public string ret;
    }
}
