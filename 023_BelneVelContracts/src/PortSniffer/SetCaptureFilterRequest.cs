/*
 * WCF message that carries the capture Filter to apply.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class SetCaptureFilterRequest
    {
        [MessageBodyMember]
        public Filter Filter { get; set; }
    }
}
