/*
 * Answer of every route; the tests read ErrorCode as a number in text, "0" on success, decode
 * BitmapData and IsoTemplate from Base64, take Status as whether verify or match found the probe,
 * and read PidData from getpiddata.
 */
namespace NitgenClient
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "")]
    public class NitgenResponse
    {
        [DataMember]
        public string ErrorCode;

        [DataMember]
        public string ErrorDescription;

        [DataMember]
        public DeviceInfo DeviceInfo;

        [DataMember]
        public string RawData;

        [DataMember]
        public string BitmapData;

        [DataMember]
        public string IsoTemplate;

        [DataMember]
        public string IsoImage;

        [DataMember]
        public string WsqImage;

        [DataMember]
        public int Quality;

        [DataMember]
        public int Nfiq;

        [DataMember]
        public bool Status;

        [DataMember]
        public PidData PidData;
    }
}
