using System.ServiceModel;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Contracts.OptionPackage
{
    [MessageContract]
    public class DownloadOptionHistoryRequest
    {
        /// <summary>
        /// No stream here, so Option and the paths are plain body members.
        /// </summary>
        [MessageBodyMember]
        public OptionData Option { get; set; }

        /// <summary>
        /// If present, gets the history of the given projects, otherwise all projects.
        /// </summary>
        [MessageBodyMember]
        public string[] ProjectFilePaths { get; set; }
    }
}
