/*
 * One biometric sample in a request's list, carried in JSON under the snake-case names its
 * DataMember attributes give.
 */
namespace NitgenClient
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "")]
    public class Biometric
    {
        [DataMember(Name = "biometric_data")]
        public string BiometricData;

        [DataMember(Name = "pos")]
        public string Pos;

        [DataMember(Name = "bio_type")]
        public string BioType;
    }
}
