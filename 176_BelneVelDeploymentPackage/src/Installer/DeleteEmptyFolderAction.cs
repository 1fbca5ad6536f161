/*
 * Install action that removes a folder only when its tree holds no files, and keeps a backup so
 * the removal can be undone. The public constructor wraps a path in a minimal manifest with
 * sequence 7500 and the given sub-order. Initialize sets Modification from whether the folder
 * exists. Execute checks existence and emptiness, copies the folder into the session backup area
 * and then deletes it. Compensate copies the backup back. Empty subfolders do not count as
 * content, so a tree made only of empty folders is deleted.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;

using BelneVel.Atoms.Device;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.Installer
{
    public class DeleteEmptyFolderAction : InstallPackageElementAction
    {
        /// <summary>
        /// Set only by Backup. It stays null when nothing was backed up, and Compensate uses that
        /// to skip restoring.
        /// </summary>
        private string backupPath;

        public DeleteEmptyFolderAction(string fullPath, bool logWarningIfDirectoryIsNotEmpty, int subOrder)
            : this(new PackageElementInfo(new ExternalFileManifest
                {
                    ActionParameter = fullPath
                }, null, InstallSequence.EmptyFolderDelete.ToString()), 7500, subOrder, logWarningIfDirectoryIsNotEmpty)
        {
        }

        private DeleteEmptyFolderAction(PackageElementInfo elementInfo, int sequence, int subOrder,
                                        bool logWarningIfDirectoryIsNotEmpty)
            : base(elementInfo, InstallSequence.EmptyFolderDelete.ToString(), sequence, subOrder)
        {
            LogWarningIfDirectoryIsNotEmpty = logWarningIfDirectoryIsNotEmpty;
            ElementPath = Args;
            FilePath = ElementPath;
            // Delete is assumed at construction. Initialize switches it to None when the folder is
            // missing.
            Modification = ModificationType.Delete;

            Log(LoggingCategory.Info, "[{0}]\tAction created for folder '{1}' - Warn if not empty: {2}", null, Name,
                ElementPath, logWarningIfDirectoryIsNotEmpty);
        }

        public bool LogWarningIfDirectoryIsNotEmpty { get; private set; }

        public override void Compensate()
        {
            if (!string.IsNullOrEmpty(backupPath))
            {
                // DirectoryCopy never overwrites files, so restoring throws if a file of the same
                // name has reappeared at the original path.
                DirectoryCopy(backupPath, ElementPath);
                Log(LoggingCategory.Info, "[{0}]\tAction compensate for {1}.", 21,
                    Name, ElementPath);
            }
        }

        public override void Execute(IInstallationSession session)
        {
            Log(LoggingCategory.Info, "[{0}]\tAction executing for {1}", null, Name, ElementPath);

            // A missing folder is only a warning. Nothing is backed up and nothing is thrown.
            if (!DirectoryExists(ElementPath))
            {
                Log(LoggingCategory.Warning, "[{0}]\tAction cannot execute for {1}. Folder does not exist!", 22, Name, ElementPath);
                return;
            }

            // HasFile scans the absolute path, while the backup and the delete use ElementPath as
            // given.
            var fullDirectoryPath = new DirectoryInfo(ElementPath).FullName;
            try
            {
                // A file anywhere in the tree, or an IOException while scanning it, leaves the
                // folder in place. The flag only controls the warning.
                if (HasFile(fullDirectoryPath))
                {
                    if (LogWarningIfDirectoryIsNotEmpty)
                    {
                        Log(LoggingCategory.Warning, "[{0}]\tAction cannot execute for {1}. Folder is not empty!", 22, Name, ElementPath);
                    }
                    return;
                }
            }
            catch (Exception e)
            when (e is SecurityException || e is UnauthorizedAccessException)
            {
                if (LogWarningIfDirectoryIsNotEmpty)
                {
                    Log(LoggingCategory.Warning, "[{0}]\tAction cannot execute for {1}. System required permission missing!", 22, Name, ElementPath);
                }
                return;
            }

            // The backup comes first so Compensate can restore. If it fails it throws, and the
            // folder is not deleted.
            Backup(session);

            try
            {
                // The delete is recursive, so the empty subfolders that HasFile walked through are
                // removed as well.
                DirectoryExtended.DeleteFailSafe(ElementPath, true);
                Log(LoggingCategory.Info, "[{0}]\tAction completed for {1}", null, Name, ElementPath);
            }
            catch (IOException ex)
            {
                var errorMessage = ErrorHelper.CreateErrorInfo(ExceptionSource.AtomsService, ErrorCode.FolderDeleteAction,
                    ElementPath);
                Log(LoggingCategory.Error, errorMessage.Message);

                throw new InstallerException(errorMessage, ElementInfo.Manifest, ex);
            }
        }

        public override void Initialize(IInstallationSession session)
        {
            // If the folder is already gone at initialization, the action reports no modification.
            Modification = DirectoryExists(ElementPath) ? ModificationType.Delete : ModificationType.None;
        }

        /// <summary>
        /// Recursive, and true if this folder or any subfolder at any depth holds a file. For
        /// example, A with an empty B and a C holding x.txt gives true through C, while A with only
        /// the empty B gives false. An IOException at any level counts as a file.
        /// </summary>
        private static bool HasFile(string directory)
        {
            try
            {
                return Directory.GetFiles(directory, "*", SearchOption.TopDirectoryOnly).Any() ||
                       Directory.GetDirectories(directory, "*", SearchOption.TopDirectoryOnly).Any(HasFile);
            }
            catch (IOException)
            {
                return true;
            }
        }

        private void Backup(IInstallationSession session)
        {
            try
            {
                if (!DirectoryExists(ElementPath))
                {
                    return;
                }

                // A random folder name under the session backup path. Compensate later reads it
                // from backupPath.
                backupPath = Path.Combine(session.BackupPath, Path.GetRandomFileName());

                Log(LoggingCategory.Info, "[{0}]\tAction creating Backup for {1} at {2}", null, Name, ElementPath,
                    backupPath);
                DirectoryCopy(ElementPath, backupPath);
            }
            catch (Exception ex)
            {
                // Any failure is wrapped with the backup error code, not only IO errors, so
                // Execute stops before the delete.
                var errorMessage = ErrorHelper.CreateErrorInfo(ExceptionSource.AtomsService, ErrorCode.FolderElementBackup,
                    ElementPath);
                Log(LoggingCategory.Error, errorMessage.Message);

                throw new InstallerException(errorMessage, ElementInfo.Manifest, ex);
            }
        }
    }
}
