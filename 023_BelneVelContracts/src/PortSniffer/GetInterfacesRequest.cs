/*
 * Empty WCF message contract that asks for the network interfaces.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class GetInterfacesRequest
    {
    }
}
