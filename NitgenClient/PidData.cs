/*
 * Encrypted block from getpiddata; the tests decrypt Sessionkey with the UIDAI private key, then
 * Pid and Hmac with that session key.
 */
namespace NitgenClient
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "")]
    public class PidData
    {
        [DataMember]
        public string Pid;

        [DataMember]
        public string Sessionkey;

        [DataMember]
        public string Hmac;

        [DataMember]
        public string Ci;

        [DataMember]
        public string PidTs;
    }
}
