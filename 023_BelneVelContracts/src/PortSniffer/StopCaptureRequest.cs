/*
 * WCF message that stops the capture, passing a FileName in its body.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class StopCaptureRequest
    {
        [MessageBodyMember]
        public string FileName { get; set; }
    }
}
