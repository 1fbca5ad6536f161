using System.Collections.Generic;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles;
using BelneVel.DeploymentPackage.Logging;
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Defines the interface to create a <see cref="UserFilesHandlingAction"/>.
    /// </summary>
    public interface IUserFilesHandlingActionFactory
    {
        /// <summary>
        /// Creates a new <see cref="UserFilesHandlingAction"/> instance.
        /// </summary>
        /// <param name="dataContext">The <see cref="OptionActionDataContext"/> instance.</param>
        /// <param name="operationContext">The <see cref="IOptionActionOperationContext"/> instance.</param>
        /// <param name="systemUserFileModifiedFiles">The list of <see cref="SystemUserFileModifiedFile"/> instances.</param>
        /// <param name="kopFileTargetProvider">The <see cref="IKopFileTargetProvider"/> instance.</param>
        /// <param name="installationAction">The <see cref="InstallationAction"/> to be executed.</param>
        /// <param name="optionInstallationLogger">The <see cref="IOptionInstallationLogger"/> instance.</param>
        /// <returns>Returns a new instance of <see cref="UserFilesHandlingAction"/>.</returns>
        UserFilesHandlingAction Create(
           [NotNull] OptionActionDataContext dataContext,
           [NotNull] IOptionActionOperationContext operationContext,
           IEnumerable<SystemUserFileModifiedFile> systemUserFileModifiedFiles,
           IKopFileTargetProvider kopFileTargetProvider,
           InstallationAction installationAction,
           IOptionInstallationLogger optionInstallationLogger);
    }
}
