using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.ProjectMonitoring;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;


namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Holds all operational states of a package installation.
    /// </summary>
    public interface IInstallationSession : IDisposable
    {
        /// <summary>
        /// Gets the actions to execute.
        /// </summary>
        /// <value>The actions.</value>
        List<InstallAction> Actions { get; }

        /// <summary>
        /// Folder that holds backups used to restore state on rollback.
        /// </summary>
        string BackupPath { get; }

        FullDeviceInfo DeviceInfo { get; }
        
        FileSelector ExcludeFilter { get; }

        /// <summary>
        /// Gets a value indicating whether a reboot of the control device should be done.
        /// </summary>
        bool ForceReboot { get; }

        /// <summary>
        /// Gets the installation source.
        /// </summary>
        /// <value>The installation source.</value>
        InstallationSource InstallationSource { get; }

        /// <summary>
        /// Indicates that the session starts from the initial project.
        /// </summary>
        bool IsInitalState { get; }

        /// <summary>
        /// Gets a value indicating whether the controller is running.
        /// </summary>
        /// <value>
        /// <c>true</c> if the controller is running; otherwise, <c>false</c>.
        /// </value>
        bool IsKrcRunning { get; }

        /// <summary>
        /// Gets a value indicating whether a complete merge of smarthmi files is requested.
        /// </summary>
        bool MergeSmartHmiConfigFilesRequested { get; }

        /// <summary>
        /// Gets a value indicating whether modifications in the project shall be taken.
        /// </summary>
        bool MergeWithBase { get; }

        /// <summary>
        /// Gets modifications of the project comparing to the base project.
        /// </summary>
        /// <value>The modifications.</value>
        IList<ModificationBase> Modifications { get; }

        /// <summary>
        /// Gets a value indicating whether modifications comparing with the base project are included in the project.
        /// </summary>
        /// <value>
        /// <c>true</c> if modifications are included; otherwise, <c>false</c>.
        /// </value>
        bool ModificationsIncluded { get; }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <value>The messages.</value>
        IList<MessageInfo> Notifications { get; }
        
        /// <summary>
        /// Gets a value indicating whether the package will override the active project.
        /// </summary>
        bool PackageWillOverrideActiveProject { get; }

        /// <summary>
        /// Gets a value indicating whether the package will override existing project.
        /// </summary>
        bool PackageWillOverrideExistingProject { get; }

        /// <summary>
        /// Gets the actions to execute after any action was executed.
        /// </summary>
        /// <value>The post actions.</value>
        List<PostAction> PostActions { get; }

        /// <summary>
        /// Actions that run before the main Actions list.
        /// </summary>
        List<InstallAction> PreActions { get; }

        /// <summary>
        /// Gets the description of the used project.
        /// </summary>
        /// <value>The project description.</value>
        string ProjectInfoDescription { get; }

        /// <summary>
        /// Gets a value indicating whether reboot was requested only for after the activation of the project.
        /// </summary>
        bool RebootRequestedAfterActivation { get; }

        /// <summary>
        /// Gets a value indicating whether reboot was requested before any activation of the project.
        /// </summary>
        bool RebootRequestedBeforeActivation { get; }

        /// <summary>
        /// Determines, if a smarthmi config reset is requested.
        /// </summary>
        bool ReconfigRequested { get; }

        /// <summary>
        /// Gets the reinitializations to process.
        /// </summary>
        /// <value>The reinitializations.</value>
        Reinits Reinitializations { get; }
        
        /// <summary>
        /// True when Reinitializations contains pending requests. RemoveReinitRequest clears
        /// individual flags.
        /// </summary>
        bool ReinitRequested { get; }

        /// <summary>
        /// Gets the source path of the project.
        /// </summary>
        /// <value>The source path.</value>
        string SourcePath { get; }

        /// <summary>
        /// Gets a value indicating whether the program should be stopped before package installation.
        /// </summary>
        bool StopProgram { get; }

        /// <summary>
        /// Gets a value indicating whether the installation needs the users permission to continue.
        /// </summary>
        bool UserPermissionRequested { get; }

        IDeviceController GetDeviceController();

        FileInfo GetFile(PackageElementInfo elementInfo);


        /// <summary>
        /// Returns the project information as T, or null when it is not of that type, because T is
        /// constrained to reference types.
        /// </summary>
        T GetProjectInfo<T>() where T : class;

        bool IsProjectInfoEqual(object info);

        void RemoveReinitRequest(Reinits reinits);

        void SetMergeSmartHmiConfigFilesRequested();

        void SetRebootAfterActivationRequested();

        void SetRebootBeforeActivationRequested();

        void SetReconfigRequested();

        void SetReinitRequest(Reinits reinits);

        void SetStopProgram();
    }

}
