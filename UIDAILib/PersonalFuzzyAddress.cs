/*
 * Defines the Pfa element: a MatchingStrategy ms attribute and four string attributes, mv, av, lav
 * and lmv. No value is checked here, so any strings, including empty ones, are serialized as
 * given.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "Pfa")]
    [DataContract(Name = "Pfa", Namespace = "")]
    public class PersonalFuzzyAddress
    {
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "ms")]
        public MatchingStrategy ms;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "mv")]
        public string mv;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "av")]
        public string av;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "lav")]
        public string lav;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "lmv")]
        public string lmv;
    }
}
