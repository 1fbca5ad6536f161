/*
 * WCF message contract that returns an option's history as a streamed body. Length and HasHistory
 * travel as must-understand headers, because a streamed message carries only the stream in its
 * body.
 */
using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.Implementation;

namespace BelneVel.Contracts.OptionPackage
{
    [MessageContract]
    public class DownloadOptionHistoryResult : StreamRequestBase
    {
        [MessageHeader(MustUnderstand = true)]
        public long Length { get; set; }
        [MessageHeader(MustUnderstand = true)]
        public bool HasHistory { get; set; }

        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream
        {
            get { return byteStream; }
            set { byteStream = value; }
        }
    }
}
