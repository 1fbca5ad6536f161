/*
 * Assembles a UserFilesHandlingAction from the option-level data and operation contexts. It asks
 * the operation context for a compensate backup manager bound to the given logger, a history data
 * access, and a history manager built on that data access. These are wrapped, together with the
 * delete provider, the given KOP target provider and a new UserFileTargetProvider, into the
 * operation context. The data context is filled from the KOP file container and the given
 * arguments.
 */
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class UserFilesHandlingActionFactory : IUserFilesHandlingActionFactory
    {
        public UserFilesHandlingAction Create(OptionActionDataContext dataContext, IOptionActionOperationContext operationContext, IEnumerable<SystemUserFileModifiedFile> systemUserFileModifiedFiles, IKopFileTargetProvider kopFileTargetProvider, InstallationAction installationAction, IOptionInstallationLogger optionInstallationLogger)
        {
            IKopFileContainer kopFileContainer = dataContext.KopFileContainer;

            Actions.BackupSystemForCompensate.ICompensateBackupManager compensateBackupManager = operationContext.CreateCompensateBackupManager(optionInstallationLogger);

            IOptionFileDeleteProvider optionFileDeleteProvider = operationContext.OptionFileDeleteProvider;

            // IsOptionUpdate comes from the container's own InstallationAction, while the
            // installationAction argument is stored separately; the action's switch uses the
            // argument, and its copy actions use the flag.
            UserFilesHandlingDataContext userFilesHandlingDataContext = new UserFilesHandlingDataContext(systemUserFileModifiedFiles,
                                                                                                         kopFileContainer.Option,
                                                                                                         kopFileContainer.InstallationAction == InstallationAction.Update,
                                                                                                         dataContext.KrcDirectory,
                                                                                                         installationAction,
                                                                                                         kopFileContainer.OptionPackageInstallationPath,
                                                                                                         dataContext.ControllerType,
                                                                                                         dataContext.FirmwareVersion);

            // The history manager is built on this data access, and both go into the operation
            // context, so they share one instance.
            IUserFilesHistoryDataAccess userFilesHistoryDataAccess = operationContext.CreateUserFilesHistoryDataAccess(optionInstallationLogger);
            IUserFilesHistoryManager userFilesHistoryManager = operationContext.CreateUserFilesHistoryManager(userFilesHistoryDataAccess);
            UserFilesHandlingOperationContext userFilesOperationContext = new UserFilesHandlingOperationContext(optionFileDeleteProvider, kopFileTargetProvider, compensateBackupManager, userFilesHistoryManager, new UserFileTargetProvider(), userFilesHistoryDataAccess);

            return new UserFilesHandlingAction(userFilesOperationContext, userFilesHandlingDataContext);
        }
    }
}
