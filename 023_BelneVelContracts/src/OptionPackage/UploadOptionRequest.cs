/*
 * WCF streamed upload of an option package. The file stream is the only body member and is backed
 * by the inherited byteStream field; its OptionData travels in a must-understand header.
 */
using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Implementation;

namespace BelneVel.Contracts.OptionPackage
{
    [MessageContract]
    public class UploadOptionRequest : StreamRequestBase
    {
        [MessageHeader (MustUnderstand = true)]
        public OptionData Option { get; set; }

        [MessageBodyMember (Order = 1)]
        public Stream FileByteStream
        {
            get { return byteStream; }
            set { byteStream = value; }
        }
    }
}
