/*
 * WCF request for the capture filter, with a ReturnCode member in its body.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{   
    [MessageContract]
    public class GetCaptureFilterRequest
    {
        [MessageBodyMember]
        public ReturnCode ReturnCode { get; set; }
    }
}
