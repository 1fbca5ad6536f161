/*
 * Decides, one upload modification at a time, what conflict the connection target's current state
 * causes. ComputeConflict dispatches on file versus directory and on the modification type to a
 * Compute method. Each Compute method looks up paths and checksums in TargetInfos, a snapshot of
 * all target infos read on first use and kept for the instance's lifetime. File conflicts may
 * carry a default Solve derived from the target, source and last-synced checksums.
 * Moved-and-changed files merge two conflicts into one.
 */
namespace BelneVel.WorkOnline.Synchronization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Contracts;
    using Connections;
    using Modifications;
    using JetBrains.Annotations;
    using Krl2.Io;
    using ApplicationResources = Properties.Resources;

    /// <summary>
    /// Implements methods to compute conflicts between <see cref="Modification"/> and a the state of the corresponding Connection target. 
    /// </summary>
    public class UploadConflictLogic : IConflictLogic
    {
        /// <summary>
        /// May be null; every last-sync checksum lookup through it then yields null, and a null
        /// last-sync checksum makes CalculateSolveAction return null.
        /// </summary>
        [CanBeNull]
        private readonly ISynchronizableKrlFileSystem syncKrlFileSystem; 
        private readonly IConnectionTarget target;
        
        /// <summary>
        /// Filled lazily by TargetInfos; changes made on the target after the first lookup are not
        /// seen by this instance.
        /// </summary>
        private IList<TargetInfo> targetInfos;

        /// <summary>
        /// Initializes a new instance of the UploadConflictLogic class. 
        /// </summary>
        /// <exception cref="ArgumentNullException">The specified target is null.</exception>
        public UploadConflictLogic([CanBeNull] ISynchronizableKrlFileSystem syncKrlFileSystem, [NotNull] IConnectionTarget target)
        {
            this.syncKrlFileSystem = syncKrlFileSystem;
            this.target = target ?? throw new ArgumentNullException(nameof(target));
        }

        /// <summary>
        /// Computes the conflicts for the given <paramref name="modification"/> and its device target.
        /// </summary>
        public SyncConflict ComputeConflict(Modification modification)
        {
            var fileModification = modification as FileModification;
            if (fileModification != null)
            {
                return CreateFileConflict(fileModification);
            }

            var directoryModification = modification as DirectoryModification;
            if (directoryModification != null)
            {
                return CreateDirectoryConflict(directoryModification);
            }
            // Modifications of any other type raise no conflict.
            return SyncConflict.Empty;
        }

        private SyncConflict CreateDirectoryConflict(DirectoryModification directoryModification)
        {
            // Directory types are matched exactly, so a combined flag value such as Renamed |
            // Changed falls to default and throws.
            switch (directoryModification.Type)
            {
                case ModificationType.None:
                case ModificationType.Changed:
                    return SyncConflict.Empty;
                case ModificationType.Renamed:
                case ModificationType.Moved:
                    return ComputeDirectoryMoveRenameConflicts(directoryModification);
                case ModificationType.Added:
                    return ComputeDirectoryAddConflicts(directoryModification);
                case ModificationType.Deleted:
                    return ComputeDirectoryDeleteConflicts(directoryModification);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private SyncConflict CreateFileConflict(FileModification fileModification)
        {
            // Only the listed exact values, including the two Renamed and Moved combinations with
            // Changed, are handled; any other combination throws ArgumentOutOfRangeException.
            switch (fileModification.Type)
            {
                case ModificationType.Changed:
                    return ComputeFileChangedConflicts(fileModification);
                case ModificationType.Renamed | ModificationType.Changed:
                case ModificationType.Moved | ModificationType.Changed:
                    return ComputeFileMoveChangedConflict(fileModification);
                case ModificationType.Added:
                    return ComputeFileAddConflicts(fileModification);
                case ModificationType.Renamed:
                case ModificationType.Moved:
                    return ComputeFileMoveConflicts(fileModification);
                case ModificationType.Deleted:
                    return ComputeFileDeletedConflicts(fileModification);
                case ModificationType.None:
                    return SyncConflict.Empty;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reads infos for every target directory once and caches them; every existence and
        /// checksum check below goes through this list.
        /// </summary>
        private IList<TargetInfo> TargetInfos => targetInfos ?? (targetInfos = target.GetInfos(target.GetDirectories(true), true));

        /// <summary>
        /// Compares three checksums against the last-synced one. It returns true (overwrite) when
        /// only the source changed and false when only the target changed. It returns null when
        /// both or neither changed, or when no last-sync checksum is known. For example, last A,
        /// source B, target A gives true; last A, source A, target C gives false.
        /// </summary>
        private static bool? CalculateSolveAction(string targetChecksum, string sourceChecksum, string lastSyncChecksum)
        {
            if (string.IsNullOrEmpty(lastSyncChecksum))
            {
                return null;
            }

            var sourceChanged = !string.Equals(lastSyncChecksum, sourceChecksum, StringComparison.Ordinal);
            var targetChanged = !string.Equals(lastSyncChecksum, targetChecksum, StringComparison.Ordinal);

            if (sourceChanged && !targetChanged)
            {
                return true;
            }

            if (!sourceChanged && targetChanged)
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Compares against SyncConflict.Empty by reference. From ComputeFileMoveChangedConflict
        /// the moved conflict is never that instance, even with Type None, so it is combined and
        /// its None type adds nothing to the OR. The result is a new conflict, so Solve is null and
        /// IsSolvable true whatever the inputs had. It is silent only if both parts are.
        /// </summary>
        private static SyncConflict CombineConflicts(SyncConflict movedConflict, SyncConflict changedConflict)
        {
            if (movedConflict == SyncConflict.Empty)
            {
                return changedConflict;
            }

            if (changedConflict == SyncConflict.Empty)
            {
                return movedConflict;
            }

            var type = movedConflict.Type | changedConflict.Type;
            var localizedDescription = JoinDescriptions(movedConflict.LocalizedDescription, changedConflict.LocalizedDescription);
            var silent = changedConflict.Silent && movedConflict.Silent;

            return new SyncConflict(ConflictElementType.File, type, localizedDescription) { Silent = silent };
        }

        /// <summary>
        /// Separates two non-empty descriptions with one space; an empty side yields the other
        /// unchanged.
        /// </summary>
        private static string JoinDescriptions(string firstDescription, string secondDescription)
        {
            if (string.IsNullOrEmpty(firstDescription))
            {
                return secondDescription;
            }

            if (string.IsNullOrEmpty(secondDescription))
            {
                return firstDescription;
            }

            return string.Join(" ", firstDescription, secondDescription);
        }

        private SyncConflict ComputeDirectoryAddConflicts(DirectoryModification directoryModification)
        {
            // Matches OriginalPath against every info, file or directory, so a file with the same
            // path also counts; the resulting conflict is silent.
            if (TargetInfos.Any(x => x.Path.Equals(directoryModification.OriginalPath, StringComparison.InvariantCultureIgnoreCase)))
            {
                return new SyncConflict(ConflictElementType.Directory, ConflictType.TargetAlreadyExists, string.Empty) { Silent = true };
            }

            return SyncConflict.Empty;
        }

        private SyncConflict ComputeDirectoryDeleteConflicts(DirectoryModification directoryModification)
        {
            // A directory already gone from the target needs no delete, so this is reported
            // silently.
            if (!DirectoryExists(directoryModification.OriginalPath))
            {
                return new SyncConflict(ConflictElementType.Directory, ConflictType.TargetDeleted, string.Empty) { Silent = true };
            }

            return SyncConflict.Empty;
        }

        private SyncConflict ComputeDirectoryMoveRenameConflicts(DirectoryModification directoryModification)
        {
            // There are four outcomes. If the original is gone and the new path is present, the
            // result is OriginalFileDeletedTargetFileExits, which stays solvable. If both are
            // gone, the result is an unsolvable TargetDeleted. If the original is present and the
            // new path is taken, the result is an unsolvable TargetAlreadyExists. Otherwise there
            // is no conflict.
            if (!DirectoryExists(directoryModification.OriginalPath))
            {
                if (DirectoryExists(directoryModification.CurrentPath))
                {
                    return new SyncConflict(
                        ConflictElementType.Directory,
                        ConflictType.OriginalFileDeletedTargetFileExits,
                        ApplicationResources.UploadConflict_MoveOrRenameDirectoryManuallyPerformed);
                }

                return new SyncConflict(
                    ConflictElementType.Directory,
                    ConflictType.TargetDeleted,
                    ApplicationResources.UploadConflict_OriginalDirectoryDoesNotExistOnController) { IsSolvable = false };
            }

            if (DirectoryExists(directoryModification.CurrentPath))
            {
                return new SyncConflict(
                    ConflictElementType.Directory,
                    ConflictType.TargetAlreadyExists,
                    ApplicationResources.UploadConflict_TargetDirectoryNameExistsAlreadyOnController) { IsSolvable = false };
            }

            return SyncConflict.Empty;
        }

        private SyncConflict ComputeFileAddConflicts(FileModification fileModification)
        {
            // The ConnectionTargetPath result is checked first. If no file is there, CurrentPath
            // is tried with the same rule for identical and different content, but that branch
            // sets no default Solve.
            var targetPath = fileModification.ConnectionTargetPath();
            var currentChecksum = fileModification.CurrentChecksum;
            if (FileExists(targetPath))
            {
                var targetChecksum = GetFileChecksum(targetPath);
                // Equal checksums mean the target already holds this content, so the add is
                // reported silently.
                if (currentChecksum == targetChecksum)
                {
                    return new SyncConflict(ConflictElementType.File, ConflictType.TargetAlreadyExistsIdentical, string.Empty) { Silent = true };
                }

                // Looks up the last-sync checksum for the target path; with a null file system it
                // is null and Solve becomes null.
                var remoteLastSyncChecksum = syncKrlFileSystem?.GetLastSyncChecksum(target.GetIdentifier(), targetPath);
                return new SyncConflict(ConflictElementType.File, ConflictType.TargetAlreadyExists, ApplicationResources.UploadConflict_TargetFileAlreadyExistsAndWasChangedOnController)
                {
                    Solve = CalculateSolveAction(targetChecksum, currentChecksum, remoteLastSyncChecksum)
                };
            }

            if (FileExists(fileModification.CurrentPath))
            {
                if (currentChecksum == GetFileChecksum(fileModification.CurrentPath))
                {
                    return new SyncConflict(ConflictElementType.File, ConflictType.TargetAlreadyExistsIdentical, string.Empty) { Silent = true };
                }

                return new SyncConflict(ConflictElementType.File, ConflictType.TargetAlreadyExists, ApplicationResources.UploadConflict_TargetFileAlreadyExistsAndWasChangedOnController);
            }

            return SyncConflict.Empty;
        }

        private SyncConflict ComputeFileChangedConflicts(FileModification fileModification)
        {
            var conflict = new SyncConflict();

            conflict.ElementType = ConflictElementType.File;
            // Checks the original path first and falls back to CurrentPath. This covers a file
            // that was renamed or moved as well as changed, when called from
            // ComputeFileMoveChangedConflict.
            var pathToCheck = fileModification.OriginalPath;
            if (!FileExists(fileModification.OriginalPath))
            {
                // Mark case Renamed changed
                if (!FileExists(fileModification.CurrentPath))
                {
                    conflict.LocalizedDescription = ApplicationResources.UploadConflict_FileDoesNotExistOnController;
                    conflict.Type = ConflictType.TargetDeleted;
                    return conflict;
                }

                pathToCheck = fileModification.CurrentPath;
            }
            
            // GetFileChecksum uses First, which throws when no file matches; the FileExists checks
            // above guarantee a match for pathToCheck.
            string targetChecksum = GetFileChecksum(pathToCheck);
            // The modification's own OriginalChecksum takes precedence; the sync file system is
            // asked only when that is null or empty.
            var lastSyncedChecksum = !string.IsNullOrEmpty(fileModification.OriginalChecksum) ? fileModification.OriginalChecksum : syncKrlFileSystem?.GetLastSyncChecksum(target.GetIdentifier(), pathToCheck);
            // A target checksum equal to the last-synced one means only the source changed, so the
            // upload needs no conflict.
            if (targetChecksum != lastSyncedChecksum)
            {
                if (targetChecksum == fileModification.CurrentChecksum)
                {
                    conflict.LocalizedDescription = ApplicationResources.UploadConflict_FileWithIdenticalContentOnController;
                    conflict.Type = ConflictType.TargetChangedButIdentical;
                    // The target already has the new content, so overwriting is the default.
                    conflict.Solve = true;
                    return conflict;
                }

                conflict.LocalizedDescription = ApplicationResources.UploadConflict_FileOnDeviceControllerWasModified;
                conflict.Type = ConflictType.TargetChanged;
                // Here the target differs from lastSyncedChecksum, so CalculateSolveAction can
                // only return false or null. For example, last A, source A, target C gives false.
                conflict.Solve = CalculateSolveAction(targetChecksum, fileModification.CurrentChecksum, lastSyncedChecksum);
                return conflict;
            }

            return SyncConflict.Empty;
        }

        private SyncConflict ComputeFileDeletedConflicts(FileModification fileModification)
        {
            if (!FileExists(fileModification.OriginalPath))
            {
                // Deleting a file already missing on the target is reported silently.
                return new SyncConflict(ConflictElementType.File, ConflictType.TargetDeleted, "") { Silent = true };
            }

            return SyncConflict.Empty;
        }

        private SyncConflict ComputeFileMoveChangedConflict(FileModification fileModification)
        {
            // Both checks run against the same cached snapshot, and CombineConflicts merges their
            // results.
            var movedConflict = ComputeFileMoveConflicts(fileModification);
            var changedConflict = ComputeFileChangedConflicts(fileModification);
            return CombineConflicts(movedConflict, changedConflict);
        }

        private SyncConflict ComputeFileMoveConflicts(FileModification fileModification)
        {
            // Flags are ORed into Type below. If the original still exists and CurrentPath is
            // free, Type stays None and IsEmpty returns true.
            var conflict = new SyncConflict
            {
                ElementType = ConflictElementType.File,
            };
            if (!FileExists(fileModification.OriginalPath))
            {
                conflict.Type |= ConflictType.TargetDeleted;
            }

            if (FileExists(fileModification.CurrentPath))
            {
                conflict.Type |= ConflictType.TargetAlreadyExists;
                if (GetFileChecksum(fileModification.CurrentPath) == fileModification.CurrentChecksum)
                {
                    conflict.Type |= ConflictType.TargetIdentical;
                }
            }

            // Each description is chosen only for an exact flag combination. For example,
            // TargetDeleted alone is silent unless the modification type contains Renamed.
            if (conflict.Type == ConflictType.TargetDeleted)
            {
                conflict.LocalizedDescription = ApplicationResources.UploadConflict_OriginalFileDoesNotExistOnController;
                conflict.Silent = !fileModification.Type.Contains(ModificationType.Renamed);
            }

            if (conflict.Type == ConflictType.TargetAlreadyExists)
            {
                conflict.LocalizedDescription = ApplicationResources.UploadConflict_TargetFileNameExistsAlreadyOnController;
            }

            if (conflict.Type == (ConflictType.OriginalFileDeletedTargetFileExits))
            {
                conflict.LocalizedDescription = ApplicationResources.UploadConflict_MoveOrRenameFileManuallyPerformed;
            }

            // Two cases are marked silent: the original is gone and an identical file sits at the
            // new path, or the type equals TargetAlreadyExistsIdentical.
            if (conflict.Type == (ConflictType.TargetIdentical | ConflictType.TargetDeleted | ConflictType.TargetAlreadyExists) || conflict.Type == ConflictType.TargetAlreadyExistsIdentical)
            {
                conflict.Silent = true;
            }

            return conflict;
        }

        /// <summary>
        /// Needs an exact path match ignoring case and looks only at directory infos; a file with
        /// the same path does not count.
        /// </summary>
        private bool DirectoryExists(string targetDirPath)
        {
            return TargetInfos.OfType<TargetDirectoryInfo>().Any(x => x.Path.Equals(targetDirPath, StringComparison.InvariantCultureIgnoreCase));
        }

        private bool FileExists(string targetFilePath)
        {
            return TargetInfos.OfType<TargetFileInfo>().Any(x => x.Path.Equals(targetFilePath, StringComparison.InvariantCultureIgnoreCase));
        }

        private string GetFileChecksum(string targetFilePath)
        {
            // Throws InvalidOperationException when no file info matches, so callers check
            // FileExists first.
            return TargetInfos.OfType<TargetFileInfo>().First(x => x.Path.Equals(targetFilePath, StringComparison.InvariantCultureIgnoreCase)).Checksum;
        }
    }
}
