/*
 * WCF reply that reports the outcome of starting a capture as a ReturnCode.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class StartCaptureResponse
    {
        [MessageBodyMember]
        public ReturnCode ReturnCode { get; set; }
    }
}
