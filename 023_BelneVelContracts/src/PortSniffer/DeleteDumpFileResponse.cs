/*
 * WCF reply that reports the outcome of a dump file deletion as a ReturnCode.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class DeleteDumpFileResponse
    {
        [MessageBodyMember]
        public ReturnCode ReturnCode { get; set; }
    }
}
