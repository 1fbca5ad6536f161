/*
 * WCF message that starts a capture on the interface with the given unsigned id, with a buffer
 * size and a ring-buffer flag.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class StartCaptureRequest
    {
        [MessageBodyMember]
        public uint NetworkInterfaceId { get; set; }
        [MessageBodyMember]
        public uint BufferSize { get; set; }
        [MessageBodyMember]
        public bool UseRingBuffer { get; set; }
    }
}
