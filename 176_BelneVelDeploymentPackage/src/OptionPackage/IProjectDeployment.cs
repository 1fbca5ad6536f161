using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the interface to deploy a project to the 'not activated' package.
    /// </summary>
    public interface IProjectDeployment
    {
        /// <summary>
        /// Creates a backup of the 'not activated' package.
        /// </summary>
        void BackupNotActivatedPackage();

        /// <summary>
        /// Deploys the project to the 'not activated' package.
        /// </summary>
        /// <param name="projectInfo">The project.</param>
        /// <param name="deviceInfo">The device info.</param>
        void DeployProjectToNotActivatedPackage(ProjectInfo projectInfo, DeviceInfo deviceInfo);

        /// <summary>
        /// Restores the backup of the 'not activated' package.
        /// </summary>
        void RestoreNotActivatedPackageBackup();
    }
}
