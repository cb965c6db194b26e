/*
 * Pairs a DataType enum, written as the type attribute, with a payload string that XmlSerializer
 * writes as the element's text content.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Data", Namespace = "")]
    [XmlRoot(ElementName = "Data")]
    public class Data
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "type")]
        public DataType type;

        [XmlText]
        [DataMember(EmitDefaultValue = true, Name = "value")]
        public string value;
    }
}
