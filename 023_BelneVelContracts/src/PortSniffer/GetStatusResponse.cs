/*
 * WCF reply that reports the sniffer state and how many kilobytes are currently buffered.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class GetStatusResponse
    {
        [MessageBodyMember]
        public int BufferedKBytes { get; set; }

        [MessageBodyMember]
        public SnifferState SnifferState { get; set; }
    }
}
