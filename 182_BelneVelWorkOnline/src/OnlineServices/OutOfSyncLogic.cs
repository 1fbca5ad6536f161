/*
 * Tracks whether locally modified files have drifted from the connection target, by setting the
 * OutOfSync flag on each FileModification. Start builds a ConnectionTargetWatcher over the target
 * and subscribes to its events and to repository file events; Stop undoes both, and Dispose calls
 * Stop. When the watcher finishes its first scan, every modified repository file is checked
 * against the target snapshot. After that, repository-side events recheck one modification against
 * the target file at its OriginalPath, and target-side events recheck the modification found for
 * the changed path. Both sides compare the target checksum with the checksum the edit started
 * from.
 */
using System;
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.OnlineServices
{
    internal class OutOfSyncLogic : IDisposable
    {
        private readonly IConnectionTarget connectionTarget;
        private readonly IFileRepository fileRepository;
        private bool isDisposed;

        /// <summary>
        /// Taken once from the repository's service lookup in the constructor and cleared on
        /// dispose; every modification lookup below goes through it.
        /// </summary>
        private IModificationTree modificationTree;
        /// <summary>
        /// Null until Start and again after Stop; a non-null value is what makes Start return
        /// early.
        /// </summary>
        private ConnectionTargetWatcher watcher;

        public OutOfSyncLogic(IFileRepository fileRepository, IConnectionTarget connectionTarget)
        {
            this.fileRepository = fileRepository;
            this.connectionTarget = connectionTarget;
            modificationTree = (IModificationTree) fileRepository.GetService(typeof (IModificationTree));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Start()
        {
            if (watcher != null)
            {
                return;
            }
            // The watcher gets the repository's own filter list, so its snapshot holds the same
            // set of paths the repository tracks.
            watcher = new ConnectionTargetWatcher(connectionTarget,
                (IList<IRepositoryFilter>) fileRepository.GetService(typeof (IList<IRepositoryFilter>)),
                GetPollInterval());
            watcher.Initialized += OnWatcherInitilized;
            watcher.FileChanged += OnTargetChanged;
            watcher.DirectoryChanged += OnTargetChanged;
            // Changes and deletions share one handler, because both only need the modification
            // re-evaluated.
            fileRepository.FileChanged += OnRepositoryFileChanged;
            fileRepository.FileDeleted += OnRepositoryFileChanged;
            watcher.Start();
        }

        public void Stop()
        {
            // Stop works even if Start never ran, since removing a handler that was never added
            // does nothing.
            fileRepository.FileChanged -= OnRepositoryFileChanged;
            fileRepository.FileDeleted -= OnRepositoryFileChanged;
            if (watcher != null)
            {
                watcher.Stop();
                watcher.Initialized -= OnWatcherInitilized;
                watcher.FileChanged -= OnTargetChanged;
                watcher.DirectoryChanged -= OnTargetChanged;
                watcher.Dispose();
                watcher = null;
            }
        }

        /// <summary>
        /// Added and Deleted modifications are never out of sync. Any other modification is out of
        /// sync when the target lacks the file or its checksum differs: OriginalChecksum "A"
        /// against target "B" gives true, and "A" against "A" gives false.
        /// </summary>
        internal static void UpdateFromChangedRepositoryFile(TargetFileInfo targetFile, FileModification modification)
        {
            if (modification.Type == ModificationType.Deleted || modification.Type == ModificationType.Added)
            {
                modification.OutOfSync = false;
            }
            else if (targetFile == null || targetFile.Checksum != modification.OriginalChecksum)
            {
                modification.OutOfSync = true;
            }
            else
            {
                modification.OutOfSync = false;
            }
        }

        /// <summary>
        /// Finds the modification by the target path, skips added and deleted ones, then judges by
        /// change type; the repository file is read at CurrentPath, which may differ from the
        /// original after a rename or move.
        /// </summary>
        internal void UpdateFromChangedTargetFile(TargetChangeType type, TargetFileInfo changedFile)
        {
            var modification = modificationTree.FindModification(changedFile.Path) as FileModification;
            if (modification == null)
            {
                return;
            }
            if (modification.Type == ModificationType.Deleted || modification.Type == ModificationType.Added)
            {
                return;
            }
            var repositoryFile = fileRepository.GetFile(modification.CurrentPath);
            switch (type)
            {
                case TargetChangeType.Added:
                    // A target file appearing is a conflict if the local copy is gone or its content
                    // differs from the one the edit started from.
                    modification.OutOfSync = !repositoryFile.Exists ||
                        modification.OriginalChecksum != changedFile.Checksum;
                    break;
                case TargetChangeType.Deleted:
                    // A remote deletion conflicts only while the local copy still exists.
                    modification.OutOfSync = repositoryFile.Exists;
                    break;
                case TargetChangeType.Changed:
                    // Here only the checksum matters; the local file's existence is not consulted.
                    modification.OutOfSync = modification.OriginalChecksum != changedFile.Checksum;
                    break;
            }
        }

        /// <summary>
        /// A repeated call returns at once, so Stop runs at most once through disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }
            if (disposing)
            {
                Stop();
                modificationTree = null;
            }
            isDisposed = true;
        }

        /// <summary>
        /// Gives 5 for a FolderConnectionTarget and 60 for any other target; the value goes
        /// unchanged to the watcher's constructor.
        /// </summary>
        private int GetPollInterval()
        {
            return connectionTarget is Connections.FolderConnectionTarget ? 5 : 60;
        }

        private void OnRepositoryFileChanged(object sender, FileChangedEventArgs e)
        {
            if (e == null || e.File == null)
            {
                return;
            }

            FileModification modification;
            if (!TryGetFileModification(e.File, out modification))
            {
                return;
            }
            // Reads the field once into a local, so a Stop that nulls the field between the check
            // and the use cannot cause a null dereference here.
            var tmpWatcher = watcher;
            if (tmpWatcher == null || tmpWatcher.RemoteFileSystem == null)
            {
                return;
            }
            // Looks the file up at OriginalPath, where the edit began, not at its current path.
            UpdateFromChangedRepositoryFile(tmpWatcher.RemoteFileSystem.GetFile(modification.OriginalPath),
                modification);
        }

        private void OnTargetChanged(object sender, TargetFileSystemEventArgs e)
        {
            // Only file events matter here; directory events fall out at this cast.
            var file = e.TargetInfo as TargetFileInfo;
            if (file == null)
            {
                return;
            }
            UpdateFromChangedTargetFile(e.Type, file);
        }

        /// <summary>
        /// The first full pass: every repository file with a modification is compared against the
        /// freshly built target snapshot.
        /// </summary>
        private void OnWatcherInitilized(object sender, EventArgs e)
        {
            var targetFileSystem = ((ConnectionTargetWatcher) sender).RemoteFileSystem;
            foreach (var repositoryFile in fileRepository.GetFiles())
            {
                FileModification modification;
                if (!TryGetFileModification(repositoryFile, out modification))
                {
                    continue;
                }
                UpdateFromChangedRepositoryFile(targetFileSystem.GetFile(modification.OriginalPath), modification);
            }
        }

        /// <summary>
        /// Assumes any modification found for a file is a FileModification; the cast would throw
        /// otherwise.
        /// </summary>
        private bool TryGetFileModification(IFile file, out FileModification modification)
        {
            if (modificationTree.HasModification(file))
            {
                modification = (FileModification) modificationTree.GetModification(file);
                return true;
            }
            modification = null;
            return false;
        }
    }
}
