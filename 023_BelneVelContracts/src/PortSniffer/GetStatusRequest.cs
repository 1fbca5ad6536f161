/*
 * Empty WCF message contract that asks for the sniffer's status.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class GetStatusRequest
    {
    }
}
