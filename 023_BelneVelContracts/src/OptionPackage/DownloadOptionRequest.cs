/*
 * WCF message contract that asks for one option package, identified by its OptionData.
 */
using System.ServiceModel;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Contracts.OptionPackage
{
    [MessageContract]
    public class DownloadOptionRequest
    {
        [MessageBodyMember]
        public OptionData Option { get; set; }
    }
}
