using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.DeploymentPackage.OptionPackage.Actions.BackupSystemForCompensate;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Defines the interface of the operation context for the user files handling actions.
    /// </summary>
    public interface IUserFilesHandlingOperationContext
    {
        /// <summary>
        /// Gets the <see cref="ICompensateBackupManager"/> instance
        /// </summary>
        ICompensateBackupManager CompensateBackupManager { get; }

        /// <summary>
        /// Gets the <see cref="IKopFileTargetProvider"/> instance
        /// </summary>
        IKopFileTargetProvider KopFileTargetProvider { get; }

        /// <summary>
        /// Gets the <see cref="IUserFileTargetProvider"/> instance.
        /// </summary>
        IUserFileTargetProvider UserFileTargetProvider { get; }

        /// <summary>
        /// Gets the <see cref="IOptionFileDeleteProvider "/> instance.
        /// </summary>
        IOptionFileDeleteProvider OptionFileDeleteProvider { get; }

        /// <summary>
        /// Gets the <see cref="IUserFilesHistoryManager"/> instance.
        /// </summary>
        IUserFilesHistoryManager UserFilesHistoryManager { get; }

        /// <summary>
        /// Gets the <see cref="IUserFilesHistoryDataAccess"/> instance.
        /// </summary>
        IUserFilesHistoryDataAccess UserFilesHistoryDataAccess { get; }
    }
}
