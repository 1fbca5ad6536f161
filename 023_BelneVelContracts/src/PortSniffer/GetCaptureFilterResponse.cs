/*
 * WCF reply that returns the capture Filter together with a ReturnCode for the request.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class GetCaptureFilterResponse
    {
        [MessageBodyMember]
        public Filter Filter { get; set; }

        [MessageBodyMember]
        public ReturnCode ReturnCode { get; set; }
    }
}
