using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions.BackupSystemForCompensate
{
    /// <summary>
    /// Provides a mechanism for options to compensate its actions. 
    /// </summary>
    public interface ICompensateBackupManager
    {
        /// <summary>
        /// Restores all saved files to the original location on deployment device file system.
        /// </summary>
        void Compensate();

        /// <summary>
        /// Saves a collection of files to a specified backup directory which is located next to the backup directory on deployment device.
        /// </summary>
        /// <param name="backupPath">The path to the backup directory.</param>
        /// <param name="filesToSave">The collection of files which should be stored in backup directory before they will be deleted in deployment device file system.</param>
        void SaveForCompensate(string backupPath, IEnumerable<string> filesToSave);
    }
}
