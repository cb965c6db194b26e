/*
 * Defines the Pa element: a MatchingStrategy ms attribute followed by string address attributes.
 * ms is a non-nullable enum, so XmlSerializer always emits it, holding the enum's zero value when
 * unassigned, whereas the string fields appear only when non-null. Under the data contract every
 * field becomes a child element named after its DataMember.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "Pa")]
    [DataContract(Name = "Pa", Namespace = "")]
    public class PersonalAddress
    {
        /// <summary>
        /// XmlSerializer throws when reading an ms value that names no MatchingStrategy member,
        /// rather than falling back to a default.
        /// </summary>
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "ms")]
        public MatchingStrategy ms;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "co")]
        public string co;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "house")]
        public string house;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "street")]
        public string street;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "lm")]
        public string lm;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "loc")]
        public string loc;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "vtc")]
        public string vtc;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "subdist")]
        public string subdist;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "dist")]
        public string dist;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "state")]
        public string state;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "pc")]
        public string pc;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "po")]
        public string po;
    }
}
