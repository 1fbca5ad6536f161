using System.ComponentModel;
using System.IO;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.WorkVisualCommonUI.OnlineAccess
{
    /// <summary>
    /// Manages downloading of the project to the device
    /// </summary>
    public interface IDownloadManager
    {
        /// <summary>
        /// Downloads a compressed project and returns the path
        /// to the project.
        /// </summary>
        /// <param name="deviceInfo">DeviceInfo of the device from which the project shall be downloaded.</param>
        /// <param name="projectInfo">ProjectInfo of the project to download.</param>
        /// <param name="credentialProvider">Allows providing authentication if required during download.</param>
        /// <returns>Path of the downloaded and decompressed project</returns>
        FileInfo DownloadProject(DeviceInfo deviceInfo, BelneVel.Contracts.ProjectInfo projectInfo, ICredentialProvider credentialProvider);

        /// <summary>
        /// Event for showing the download progress
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;
    }
}
