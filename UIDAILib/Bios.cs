/*
 * Wraps a list of Bio objects. Because the list uses XmlElement rather than XmlArray, each Bio is
 * written as a direct child of Bios with no extra wrapper, and a null list writes no children.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "Bios")]
    [DataContract(Name = "Bios", Namespace = "")]
    public class Bios
    {
        [XmlElement(ElementName = "Bio")]
        [DataMember(EmitDefaultValue = true, Name = "bio")]
        public List<Bio> bio;
    }
}
