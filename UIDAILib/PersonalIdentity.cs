/*
 * Defines the Pi element: string identity attributes plus three enum attributes, ms, gender and
 * dobt. The enum fields are value types, so XmlSerializer writes all three on every Pi element,
 * each holding its zero value unless set. The string fields appear only when non-null, and since
 * dob and age are strings, no date or number format is checked.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Pi", Namespace = "")]
    [XmlRoot(ElementName = "Pi")]
    public class PersonalIdentity
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "ms")]
        public MatchingStrategy ms;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "mv")]
        public string mv;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "name")]
        public string name;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "lname")]
        public string lname;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "lmv")]
        public string lmv;

        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "gender")]
        public Gender gender;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "dob")]
        public string dob;

        /// <summary>
        /// dobt is set independently of dob; nothing here requires dob when dobt is written, or the
        /// reverse.
        /// </summary>
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "dobt")]
        public DobType dobt;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "age")]
        public string age;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "phone")]
        public string phone;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "email")]
        public string email;
    }
}
