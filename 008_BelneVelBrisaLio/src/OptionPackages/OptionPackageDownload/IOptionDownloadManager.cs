/*
 * Handles option package downloads. UpdateOptionsList refreshes the known options for a device
 * using a credential provider. ExecuteOptionsDownload runs the download against an on-demand
 * repository manager under a cancellation token and reports success as a bool.
 * DeleteTempDownloadPath removes the temporary download location.
 */
using System.Collections.Generic;
using System.Threading;

using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.BrisaLio.OptionPackages.OptionPackageDownload
{
    public interface IOptionDownloadManager
    {
        void UpdateOptionsList(FullDeviceInfo deviceInfo, ICredentialProvider credentialProvider);
        List<FullOptionData> InstalledOptions { get; }
        IOptionPackageFacade OptionPackageFacade { get; set; }
        bool ExecuteOptionsDownload(CancellationToken cancellationToken, IOnDemandOptionPackageRepositoryManager repositoryManager);
        void DeleteTempDownloadPath();
        string OptionDownloadFolderName { get; }
    }
}
