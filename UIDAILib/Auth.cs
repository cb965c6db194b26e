/*
 * Models an Auth request element. The string header values become XML attributes, and the nested
 * Uses, Tkn, Meta, Skey, Data and Hmac objects become child elements. XmlSerializer names are
 * capitalised while the DataMember names are lower case (Uses versus uses, for example), so the
 * two serializers produce different element names from the same object. Any child left null is
 * omitted by XmlSerializer.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [XmlRoot(ElementName = "Auth")]
    [DataContract(Name = "Auth", Namespace = "")]
    public class Auth
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "uid")]
        public string uid;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "tid")]
        public string tid;

        [DataMember(EmitDefaultValue = true, Name = "ac")]
        [XmlAttribute(DataType = "string")]
        public string ac;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "sa")]
        public string sa;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "txn")]
        public string txn;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "lk")]
        public string lk;

        /// <summary>
        /// The 1.6 default comes from the field initializer, which runs with new and with
        /// XmlSerializer; a data-contract read does not run constructors, so a ver missing from
        /// that input stays null.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ver")]
        public string ver = "1.6";

        [XmlElement(ElementName = "Uses")]
        [DataMember(EmitDefaultValue = true, Name = "uses")]
        public Uses uses;

        /// <summary>
        /// The field is named Token but serializes as Tkn under XmlSerializer and as tkn under the
        /// data contract.
        /// </summary>
        [XmlElement(ElementName = "Tkn")]
        [DataMember(EmitDefaultValue = true, Name = "tkn")]
        public Token Token;

        [XmlElement(ElementName = "Meta")]
        [DataMember(EmitDefaultValue = true, Name = "meta")]
        public Meta meta;

        [XmlElement(ElementName = "Skey")]
        [DataMember(EmitDefaultValue = true, Name = "skey")]
        public Skey skey;

        [XmlElement(ElementName = "Data")]
        [DataMember(EmitDefaultValue = true, Name = "data")]
        public Data data;

        [XmlElement(ElementName = "Hmac")]
        [DataMember(EmitDefaultValue = true, Name = "hmac")]
        public Hmac hmac;
    }
}
