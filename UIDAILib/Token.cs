/*
 * Models a Tkn element whose type and value are both attributes, so, unlike Skey or Hmac, it has
 * no text content.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Tkn", Namespace = "")]
    [XmlRoot(ElementName = "Tkn")]
    public class Token
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "type")]
        public string type;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "value")]
        public string value;
    }
}
