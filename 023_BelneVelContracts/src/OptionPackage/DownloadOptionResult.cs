/*
 * WCF streamed reply that carries an option package file. The stream reads and writes the
 * inherited byteStream field, while its length and OptionData go as must-understand headers beside
 * it.
 */
using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Implementation;

namespace BelneVel.Contracts.OptionPackage
{
    [MessageContract]
    public class DownloadOptionResult : StreamRequestBase
    {
        [MessageHeader(MustUnderstand = true)]
        public long Length { get; set; }
        [MessageHeader(MustUnderstand = true)]
        public OptionData Option { get; set; }

        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream
        {
            get { return byteStream; }
            set { byteStream = value; }
        }
    }
}
