/*
 * Data contract for one network interface, pairing a name with an integer id, in the
 * BelneVel.Contracts.PortSniffer namespace.
 */
using System.Runtime.Serialization;

namespace BelneVel.Contracts.PortSniffer
{
    [DataContract (Namespace = "BelneVel.Contracts.PortSniffer")]
    public class NetworkInterface
    {
        [DataMember]
        public string NetworkInterfaceName { get; set; }
        [DataMember]
        public int NetworkInterfaceId { get; set; }
    }
}
