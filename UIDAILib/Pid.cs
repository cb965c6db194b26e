/*
 * Assembles the Pid element from ver and ts attributes and the Demo, Bios and Pv children. ver
 * starts at 1.0 through its initializer, which a data-contract read does not run.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UIDAILib
{
    [DataContract(Name = "Pid", Namespace = "")]
    [XmlRoot(ElementName = "Pid")]
    public class Pid
    {
        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ver")]
        public string ver = "1.0";

        [XmlAttribute(DataType = "string")]
        [DataMember(EmitDefaultValue = true, Name = "ts")]
        public string ts;

        [DataMember(EmitDefaultValue = true, Name = "demo")]
        [XmlElement(ElementName = "Demo")]
        public Demo demo;

        /// <summary>
        /// XmlArray wraps the list in a Bios element whose items are named Bio after their type,
        /// giving the same shape as the Bios class without using it. An empty list writes an empty
        /// Bios element, and a null list omits it.
        /// </summary>
        [XmlArray(ElementName = "Bios")]
        [DataMember(EmitDefaultValue = true, Name = "bios")]
        public List<Bio> bios;

        [DataMember(EmitDefaultValue = true, Name = "pv")]
        [XmlElement(ElementName = "Pv")]
        public PinOtpVerification Verification;
    }
}
