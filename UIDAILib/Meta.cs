/*
 * Carries the Meta element's attributes: five strings and a LotType enum. XmlSerializer drops any
 * null string attribute but always writes lot, since an enum cannot be null.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "Meta")]
    [DataContract(Name = "Meta", Namespace = "")]
    public class Meta
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "udc")]
        public string udc;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "fdc")]
        public string fdc;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "idc")]
        public string idc;
        
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "pip")]
        public string pip;

        /// <summary>
        /// A new Meta writes G unless lot is changed; a data-contract read skips this initializer,
        /// so a lot missing from that input becomes the enum's zero value.
        /// </summary>
        [XmlAttribute]
        [DataMember(EmitDefaultValue = true, Name = "lot")]
        public LotType lot = LotType.G;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "lov")]
        public string lov;
    }
}
