/*
 * Groups the Pi, Pa and Pfa sections and a lang attribute into a Demo element. Each section is its
 * own class serialized as a child element, and XmlSerializer omits any that are null. The C# field
 * names Identity, Address and FuzzyAddress differ from the serialized names.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Demo", Namespace = "")]
    [XmlRoot(ElementName = "Demo")]
    public class Demo
    {
        [XmlElement(ElementName = "Pi")]
        [DataMember(EmitDefaultValue = true, Name = "pi")]
        public PersonalIdentity Identity;

        [XmlElement(ElementName = "Pa")]
        [DataMember(EmitDefaultValue = true, Name = "pa")]
        public PersonalAddress Address;

        [XmlElement(ElementName = "Pfa")]
        [DataMember(EmitDefaultValue = true, Name = "pfa")]
        public PersonalFuzzyAddress FuzzyAddress;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "lang")]
        public string lang;
    }
}
