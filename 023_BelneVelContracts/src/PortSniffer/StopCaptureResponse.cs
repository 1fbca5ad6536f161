/*
 * WCF reply that reports the outcome of stopping a capture as a ReturnCode.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class StopCaptureResponse
    {
        [MessageBodyMember]
        public ReturnCode ReturnCode { get; set; }

    }
}
