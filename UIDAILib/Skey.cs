/*
 * Models an Skey element with ci and ki attributes and a string carried as the element's text;
 * that value is stored as given, with no encoding or decoding here.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Skey", Namespace = "")]
    [XmlRoot(ElementName = "Skey")]
    public class Skey
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ci")]
        public string ci;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ki")]
        public string ki;

        [XmlText]
        [DataMember(EmitDefaultValue = true, Name = "value")]
        public string value;
    }
}
