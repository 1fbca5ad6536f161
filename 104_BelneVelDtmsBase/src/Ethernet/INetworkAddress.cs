/*
 * Exposes one unicast IP address, as listed in an adapter's Addresses.
 */
using System.Net;

namespace BelneVel.Dtms.Base.Ethernet
{
    public interface INetworkAddress
    {
        IPAddress UnicastAddress { get; }
    }
}
