/*
 * WCF reply that lists network interfaces, each with a name and an integer id.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class GetInterfacesResponse
    {
        [MessageBodyMember]
        public NetworkInterface[] Interfaces { get; set; }

    }
}
