/*
 * Describes the fingerprint reader in an info answer; with no names given, the data contract
 * serializer writes each field under its own name, and the tests expect Make, Model, Width and
 * Height to describe the reader.
 */
namespace NitgenClient
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "")]
    public class DeviceInfo
    {
        [DataMember]
        public string SerialNo;

        [DataMember]
        public string Make;

        [DataMember]
        public string Model;

        [DataMember]
        public int Width;

        [DataMember]
        public int Height;

        [DataMember]
        public string LocalMac;

        [DataMember]
        public string LocalIP;
    }
}
