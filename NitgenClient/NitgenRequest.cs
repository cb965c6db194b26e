/*
 * Body of every POST route; as the tests fill it, capture sends quality and timeout, verify sends
 * a probe and a comma-separated gallery, match sends quality, timeout and gallery, and getpiddata
 * sends the biometrics list.
 */
namespace NitgenClient
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "")]
    public class NitgenRequest
    {
        [DataMember(Name = "quality")]
        public int Quality;

        [DataMember(Name = "timeout")]
        public int TimeOut;

        [DataMember(Name = "prob_template")]
        public string ProbTemplate;

        [DataMember(Name = "gallery_template")]
        public string GalleryTemplate;

        [DataMember(Name = "biometrics")]
        public Biometric[] Biometrics;
    }
}
