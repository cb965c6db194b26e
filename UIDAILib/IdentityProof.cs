/*
 * Describes a Poi element made of string attributes plus a Gender enum attribute.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Poi", Namespace = "")]
    [XmlRoot(ElementName = "Poi")]
    public class IdentityProof
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "name")]
        public string name;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "dob")]
        public string dob;

        /// <summary>
        /// Gender is a non-nullable value type, so XmlSerializer always writes it, using the enum's
        /// zero value when it was never set, and throws when reading a name Gender does not define.
        /// </summary>
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "gender")]
        public Gender gender;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "phone")]
        public string phone;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "email")]
        public string email;
    }
}
