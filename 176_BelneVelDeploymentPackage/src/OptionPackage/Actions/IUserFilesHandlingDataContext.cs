using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Defines the interface of the data context for the user files handling actions.
    /// </summary>
    public interface IUserFilesHandlingDataContext
    {
        #region Public properties

        /// <summary>
        /// Gets the installation action.
        /// </summary>
        InstallationAction InstallationAction { get; }

        /// <summary>
        /// Gets the KRC directory
        /// </summary>
        string KrcDirectory { get; }

        /// <summary>
        /// Gets the controller option description
        /// </summary>
        IOptionDescription OptionDescription { get; }

        /// <summary>
        /// Gets a value indicating whether an option update is occuring.
        /// </summary>
        bool IsOptionUpdate { get; }

        /// <summary>
        /// Gets the list of <see cref="SystemUserFileModifiedFile"/> instances. 
        /// </summary>
        IEnumerable<SystemUserFileModifiedFile> SystemUserFileModifiedFiles { get; }

        /// <summary>
        /// Gets the installation path of the kop file.
        /// </summary>
        string OptionPackageInstallationPath { get; }

        /// <summary>
        /// Gets the type of controller platform.
        /// </summary>
        ControllerType ControllerType { get; }

        /// <summary>
        /// Gets the controller firmware version.
        /// </summary>
        System.Version FirmwareVersion { get; }

        #endregion
    }
}
