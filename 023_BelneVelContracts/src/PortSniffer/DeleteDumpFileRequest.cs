/*
 * WCF message that names, by FileName, the capture dump file to delete.
 */
using System.ServiceModel;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class DeleteDumpFileRequest
    {
        [MessageBodyMember]
        public string FileName { get; set; }
    }
}
