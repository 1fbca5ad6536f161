/*
 * WCF streamed reply that carries a dump file. The stream is the only body member and is backed by
 * the inherited byteStream field; Length goes in a must-understand header.
 */
using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.Implementation;

namespace BelneVel.Contracts.PortSniffer
{
    [MessageContract]
    public class DownLoadDumpFileResponse : StreamRequestBase
    {
        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream
        {
            get { return byteStream; }
            set { byteStream = value; }
        }

        // attributes
        [MessageHeader(MustUnderstand = true)]
        public long Length { get; set; }
    }
}
