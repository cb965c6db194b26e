/*
 * Holds otp and pin as plain string attributes of a Pv element; either may be null, and
 * XmlSerializer then omits it.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Pv", Namespace = "")]
    [XmlRoot(ElementName = "Pv")]
    public class PinOtpVerification
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "otp")]
        public string otp;

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "pin")]
        public string pin;
    }
}
