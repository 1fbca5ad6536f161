/*
 * WCF reply that reports the outcome of setting the capture filter as a ReturnCode.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class SetCaptureFilterResponse
    {
        [MessageBodyMember]
        public ReturnCode ReturnCode { get; set; }
    }
}
