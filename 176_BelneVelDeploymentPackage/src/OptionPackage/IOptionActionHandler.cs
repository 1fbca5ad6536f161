using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using System.Collections.Generic;
namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// The atom step handler interface
    /// </summary>
    public interface IOptionActionHandler
    {
        /// <summary>
        /// Gets the option installation logger factory from the data container
        /// </summary>
        IOptionInstallationLoggerFactory OptionInstallationLoggerFactory { get; }

        /// <summary>
        /// Gets the option action operation context
        /// </summary>
        IOptionActionOperationContext OptionActionOperationContext { get; }

        /// <summary>
        /// Creates the option installation install action.
        /// </summary>
        /// <param name="dataContext">The data context</param>
        /// <returns>Returns the option installation install action</returns>
        InstallAction CreateOptionInstallAction(OptionActionDataContext dataContext);

        /// <summary>
        /// Creates the uninstall action for the option described by the data context.
        /// </summary>
        InstallAction CreateOptionUninstallAction(OptionActionDataContext dataContext);
        /// <summary>
        /// The uninstall and installed containers must both be non-null; an update is built from
        /// this pair.
        /// </summary>
        InstallAction CreateOptionUpdateAction([NotNull] IKopFileContainer uninstallKopFileContainer, [NotNull] IKopFileContainer installedKopFileContainer);

        /// <summary>
        /// Creates the register option run once hidden action
        /// </summary>
        /// <param name="projectInfo">The project info</param>
        /// <returns>Returns the post action</returns>
        PostAction CreateRegisterOptionRunOnceHiddenAction(ProjectInfo projectInfo);

        /// <summary>
        /// Removes the batch file entry that CreateRegisterOptionRunOnceHiddenAction registered.
        /// </summary>
        PostAction CreateDeleteBatchFileAction();

        /// <summary>
        /// Returns true if any of the given containers requires a reboot.
        /// </summary>
        bool IsRebootNeeded(IEnumerable<IKopFileContainer> kopFileContainers);
    }
}
