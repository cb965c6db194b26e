/*
 * Wraps a single string as the text content of an Hmac element, or as a member named value under
 * the data contract.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Hmac", Namespace = "")]
    [XmlRoot(ElementName = "Hmac")]
    public class Hmac
    {
        [XmlText]
        [DataMember(EmitDefaultValue = true, Name = "value")]
        public string value;
    }
}
