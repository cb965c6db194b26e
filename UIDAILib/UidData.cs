/*
 * Groups a uid attribute with Poi, Poa, LData and Pht child elements. The proof sections are typed
 * classes, but Pht is a plain string element whose text is kept unparsed. The C# names
 * IdentityProofData and AddressProofData differ from the serialized Poi and Poa.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "UidData")]
    [DataContract(Name = "UidData", Namespace = "")]
    public class UidData
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "uid")]
        public string uid;

        [XmlElement(ElementName = "Poi")]
        [DataMember(EmitDefaultValue = true, Name = "poi")]
        public IdentityProof IdentityProofData;

        [XmlElement(ElementName = "Poa")]
        [DataMember(EmitDefaultValue = true, Name = "poa")]
        public AddressProof AddressProofData;

        [XmlElement(ElementName = "LData")]
        [DataMember(EmitDefaultValue = true, Name = "lData")]
        public LData lData;

        [XmlElement(ElementName = "Pht")]
        [DataMember(EmitDefaultValue = true, Name = "pht")]
        public string pht;
    }
}
