/*
 * Bundles the services that the user files actions use: the option file delete provider, the KOP
 * and user file target providers, the compensate backup manager, and the user files history
 * manager with its data access. Everything is set in the constructor and is only readable
 * afterwards.
 */
using System;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.DeploymentPackage.OptionPackage.Actions.BackupSystemForCompensate;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    public class UserFilesHandlingOperationContext : IUserFilesHandlingOperationContext
    {
        public UserFilesHandlingOperationContext([NotNull] IOptionFileDeleteProvider optionFileDeleteProvider, [NotNull] IKopFileTargetProvider kopFileTargetProvider, [NotNull] ICompensateBackupManager compensateBackupManager, IUserFilesHistoryManager userFilesHistoryManager, [NotNull] IUserFileTargetProvider userFileTargetProvider, IUserFilesHistoryDataAccess userFilesHistoryDataAccess)
        {
            // Four services are required and throw ArgumentNullException when null; the history
            // manager and history data access are not checked and may be stored as null.
            if (optionFileDeleteProvider == null)
            {
                throw new ArgumentNullException("optionFileDeleteProvider");
            }

            if (kopFileTargetProvider == null)
            {
                throw new ArgumentNullException("kopFileTargetProvider");
            }
            if (compensateBackupManager == null)
            {
                throw new ArgumentNullException("compensateBackupManager");
            }
            if (userFileTargetProvider == null)
            {
                throw new ArgumentNullException("userFileTargetProvider");
            }

            this.OptionFileDeleteProvider = optionFileDeleteProvider;
            this.KopFileTargetProvider = kopFileTargetProvider;
            this.CompensateBackupManager = compensateBackupManager;
            this.UserFilesHistoryManager = userFilesHistoryManager;
            this.UserFileTargetProvider = userFileTargetProvider;
            this.UserFilesHistoryDataAccess = userFilesHistoryDataAccess;
        }

        /// <summary>
        /// UserFilesHandlingAction hands this manager to its restore child.
        /// </summary>
        public ICompensateBackupManager CompensateBackupManager { get; private set; }

        public IUserFilesHistoryManager UserFilesHistoryManager { get; private set; }

        public IUserFileTargetProvider UserFileTargetProvider { get; private set; }

        public IUserFilesHistoryDataAccess UserFilesHistoryDataAccess { get; private set; }

        public IKopFileTargetProvider KopFileTargetProvider { get; private set; }

        public IOptionFileDeleteProvider OptionFileDeleteProvider { get; private set; }
    }
}
