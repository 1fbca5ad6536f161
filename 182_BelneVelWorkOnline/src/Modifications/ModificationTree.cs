/*
 * Tracks how the files and directories of a repository differ from a baseline. It keeps them as a
 * tree of DirectoryModification and FileModification nodes under RootModification, indexed by live
 * repository item in AllModifications. Initialize builds the tree from the repository's known
 * mirror directories, then merges the stored tree into it, replaces it with the stored tree, or
 * saves it as the first stored tree. In Initializing mode the On* handlers move the baseline to
 * match the disk. In Running mode they recompute each node's ModificationType from names, parent
 * paths and checksums, and park removed or deleted nodes in History so a later add or rename can
 * bring them back as a move. Directory nodes are subscribed through EventRegistry so that children
 * attached to them get indexed, and every handler records its event in a ten-entry ring buffer.
 */
namespace BelneVel.WorkOnline.Modifications
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using FileOperationsUtil;

    using JetBrains.Annotations;

    using Contracts;

    using CoreUtil.Collections.Generic;
    using CoreUtil.Logging;

    /// <summary>
    ///     The modification tree.
    /// </summary>
    public class ModificationTree : IModificationTree, IModificationTreeActionBuffer, IModificationHandler
    {
        /// <summary>
        /// Static, so one output window is shared by every tree instance; it is created on first
        /// use by TraceLogger.
        /// </summary>
        private static IOutputWindow logger;
        /// <summary>
        /// Used whenever a file node is created or its current checksum recomputed;
        /// CalculateModificationType relies on the checksums it produces to detect content changes.
        /// </summary>
        private readonly IChecksumProvider checksumProvider;
        private readonly IFileRepository fileRepository;
        private readonly IModificationPersistence persistence;
        /// <summary>
        /// Starts as Running. Only the Mode setter changes it, and entering Initializing through
        /// the setter resets the whole tree.
        /// </summary>
        private ModificationTreeMode mode;

        /// <summary>
        /// Holds at most one ModificationAdded subscription per directory node, so registering a
        /// node twice does not make its children get indexed twice.
        /// </summary>
        private readonly EventRegistry registry = new EventRegistry();
        /// <summary>
        /// Keeps the last ten handler events as (event kind, full path) pairs, for the report built
        /// by GetActionInformation.
        /// </summary>
        private readonly RingBuffer<KeyValuePair<string, string>> actionBuffer = new RingBuffer<KeyValuePair<string, string>>(10);

        /// <summary>
        ///     Initializes a new instance of the <see cref="ModificationTree" /> class. 
        /// </summary>
        /// <param name="fileRepository">
        ///     The file repository.
        /// </param>
        /// <param name="persistence">
        ///     The persistence for modifications.
        /// </param>
        /// <param name="checksumProvider">
        ///     A provider for checksums.
        /// </param>
        public ModificationTree([NotNull] IFileRepository fileRepository, [NotNull] IModificationPersistence persistence, IChecksumProvider checksumProvider)
        {
            // The checksum provider is stored without a check, unlike the repository and the
            // persistence.
            if (fileRepository == null)
            {
                throw new ArgumentNullException("fileRepository");
            }

            if (persistence == null)
            {
                throw new ArgumentNullException("persistence");
            }

            this.fileRepository = fileRepository;
            this.persistence = persistence;
            this.checksumProvider = checksumProvider;

            // Starts empty; Initialize or InitializeNew must run before any handler, because every
            // handler looks up the parent or the item here first.
            this.AllModifications = new TwoWayDictionary<IRepositoryItem, Modification>();
            this.History = new ModificationTreeHistory();

            this.mode = ModificationTreeMode.Running;
        }

        /// <summary>
        ///     Gets the root directory modification.
        /// </summary>
        public DirectoryModification RootModification { get; internal set; }

        /// <summary>
        /// Index from live repository items to their tree nodes. Deleted nodes are re-keyed by
        /// items fetched from their restored paths, so they stay reachable by path after the file
        /// or directory is gone.
        /// </summary>
        internal TwoWayDictionary<IRepositoryItem, Modification> AllModifications { get; private set; }

        /// <summary>
        /// Holds nodes that were removed or deleted in Running mode. The add and rename handlers
        /// ask it to restore a matching node, which turns a delete followed by an add into a move.
        /// </summary>
        internal ModificationTreeHistory History { get; private set; }

        private static IOutputWindow TraceLogger
        {
            get
            {
                // The null-coalescing assignment creates the window once and reuses it afterwards.
                return logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));
            }
        }

        /// <summary>
        ///     Gets the file repository that handles the files.
        /// </summary>
        public IFileRepository Repository
        {
            get
            {
                return this.fileRepository;
            }
        }

        /// <summary>
        ///     Gets the current mode of the modification tree.
        /// </summary>
        public ModificationTreeMode Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                // Setting the current mode again returns here, so it does not log and does not
                // trigger a second reset.
                if (mode == value)
                {
                    return;
                }

                TraceLogger.Info("[ModificationTree] Switching to '{0}' mode", value);

                mode = value;

                // Only the switch into Initializing resets the tree (baselines follow current
                // state and History is cleared); switching back to Running keeps the tree as it
                // is.
                if (mode == ModificationTreeMode.Initializing)
                {
                    this.ActivateInitializingMode();
                }
            }
        }

        /// <summary>
        ///     Folder opened in ProjectExplorer and new files and folders, added to defaul repository.
        /// </summary>
        public void Initialize()
        {
            // Rebuilds the tree from disk and merges in any stored tree, so offline changes show
            // up against the fresh tree.
            this.Initialize(true, true);
        }

        /// <summary>
        ///     Adds offline project changes.
        /// </summary>
        public void Initialize(bool initializeNew, bool mergeOfflineChanges)
        {
            // When initializeNew is false, RootModification must already be set, because the merge
            // and the save below both use it.
            if (initializeNew)
            {
                this.InitializeNew();
            }

            // The stored root is cast to DirectoryModification on both branches, so a stored tree
            // with another root type throws InvalidCastException.
            Modification loadedTree = this.persistence.Load();
            if (loadedTree != null)
            {
                if (mergeOfflineChanges)
                {
                    // Merges the stored tree into the tree just built from disk, so changes
                    // recorded before are carried over.
                    OfflineChangesMerger.Merge(this.RootModification, (DirectoryModification)loadedTree);
                }
                else
                {
                    // Uses the stored tree in place of the current root.
                    this.RootModification = (DirectoryModification)loadedTree;
                }
            }
            else
            {
                // Nothing stored yet: the current tree is saved, and it becomes what later Load
                // calls return.
                this.persistence.Save(this.RootModification);
            }
        }

        /// <summary>
        ///     Handler for a file that was added in Workorder mode.
        /// </summary>
        /// <param name="file">
        ///     The file created.
        /// </param>
        public void OnFileAdded([NotNull] IFile file)
        {
            // The action is recorded before any lookup, so events that are ignored below still
            // appear in GetActionInformation.
            this.actionBuffer.Add(new KeyValuePair<string, string>("FileAdded", file.FullPath));
            TraceLogger.Info("[ModificationTree] ADDED FILE '{0}'", file.FullPath);

            DirectoryModification parent;
            // The parent is found through the directory part of the file's repository path. A
            // parent with no node means the file is outside the tracked tree, and the event is
            // dropped.
            var parentDirectory = this.fileRepository.GetDirectory(Path.GetDirectoryName(file.RepositoryPath));
            if (!this.TryGetModification(parentDirectory, out parent))
            {
                return;
            }

            // While initializing, the new file becomes part of the baseline and is typed None.
            if (this.mode == ModificationTreeMode.Initializing)
            {
                this.InitializeFileAdded(file, parent);
            }
            else
            {
                // In Running mode History is asked first for a node that this file brings back,
                // for example a file deleted in one place and added in another.
                var history = this.History.RestoreFileModification(file, this.checksumProvider);

                // No node came back, so the file is new. The heuristic in ResolveAddMovedFile gets
                // a chance first, and a plain Added node is the fallback.
                var fileModification = history.CurrentModification as FileModification;
                if (fileModification == null)
                {
                    if (!this.ResolveAddMovedFile(parent, file))
                    {
                        this.AddFile(parent, file, ModificationType.Added);
                    }

                    return;
                }

                // The name is taken from the live file before the type is calculated, because
                // CalculateModificationType compares names.
                fileModification.CurrentName = file.Name;

                // The checksum must be current before the type is computed, because
                // CalculateModificationType adds Changed when current and original checksums
                // differ.
                CalculateAndSaveCurrentChecksum(file, fileModification);
                fileModification.Type = CalculateModificationType(fileModification, file);

                // A restored node whose parent paths no longer match is reattached under the
                // file's new parent.
                if (fileModification.Type.Contains(ModificationType.Moved))
                {
                    MoveModification(fileModification, parent);
                }

                // The restored node leaves History and is re-indexed: RemoveValue drops whatever
                // item it was keyed by while deleted, and AddByKey keys it by the live file.
                this.DeleteHistory(fileModification);
                this.AllModifications.RemoveValue(fileModification);
                this.AllModifications.AddByKey(file, fileModification);
            }
        }

        /// <summary>
        ///     Handler for a file thas was deleted in Workormode.
        /// </summary>
        /// <param name="file">
        ///     The file deleted.
        /// </param>
        public void OnFileDeleted([NotNull] IFile file)
        {
            // The action is recorded before the lookup, so deletions of untracked files still show
            // in the buffer.
            this.actionBuffer.Add(new KeyValuePair<string, string>("FileDeleted", file.FullPath));
            TraceLogger.Info("[ModificationTree] DELETED FILE '{0}'", file.FullPath);

            FileModification modificationToDelete;
            if (!this.TryGetModification(file, out modificationToDelete))
            {
                return;
            }

            // While initializing, a deleted file simply leaves the baseline.
            if (this.mode == ModificationTreeMode.Initializing)
            {
                this.RemoveModification(modificationToDelete);
            }
            else
            {
                // Every Running-mode deletion goes to History first, so a following add or rename
                // can restore the node.
                this.History.Add(modificationToDelete);

                // The file did not exist in the baseline, so add plus delete leaves nothing to
                // show and the node leaves the tree.
                if (modificationToDelete.Type == ModificationType.Added)
                {
                    this.RemoveModification(modificationToDelete);
                }
                else if (modificationToDelete.Type.Contains(ModificationType.Moved))
                {
                    // In case: The file was moved outside the modification tree first, and now deleted.
                    // Then we have to move it back to its origin directory!

                    var origDir = this.AllModifications.ValuesOfType<DirectoryModification>().FirstOrDefault(
                        m => m.OriginalPath.Equals(Path.GetDirectoryName(modificationToDelete.OriginalPath), StringComparison.InvariantCultureIgnoreCase));

                    // A moved file that is deleted is shown as deleted at its original place: its
                    // type becomes Deleted and it gets its baseline name back.
                    modificationToDelete.Type = ModificationType.Deleted;
                    modificationToDelete.CurrentName = modificationToDelete.OriginalName;

                    // The original directory is the directory node whose OriginalPath equals the
                    // file's original directory, compared case-insensitively. When none exists the
                    // node stays under its current parent.
                    if (origDir != null)
                    {
                        MoveModification(modificationToDelete, origDir);
                    }

                    // Keys the node by the repository item at its restored path, so it can still
                    // be found by that path after the file is gone.
                    this.AllModifications.AddByValue(modificationToDelete, file.Repository.GetFile(modificationToDelete.CurrentPath));
                }
                else
                {
                    // A file that was only renamed or changed becomes Deleted under its baseline
                    // name and stays where it is in the tree.
                    modificationToDelete.Type = ModificationType.Deleted;
                    modificationToDelete.CurrentName = modificationToDelete.OriginalName;
                }
            }
        }

        /// <summary>
        ///     Handler for a file that has been changed in Workormode.
        /// </summary>
        /// <param name="file">
        ///     The file changed.
        /// </param>
        public void OnFileChanged([NotNull] IFile file)
        {
            // The action is recorded even when the lookup below throws.
            this.actionBuffer.Add(new KeyValuePair<string, string>("FileChanged", file.FullPath));
            TraceLogger.Info("[ModificationTree] CHANGED FILE '{0}'", file.FullPath);

            if (this.mode == ModificationTreeMode.Initializing)
            {
                this.InitializeFileChanged(file);
            }
            else
            {
                // In Running mode the file must already be indexed: GetModification throws
                // InvalidOperationException otherwise, and the cast expects a file node.
                var fileModification = (FileModification)this.GetModification(file);

                CalculateAndSaveCurrentChecksum(file, fileModification);

                // An Added file stays Added whatever its content, because it has no baseline to
                // compare with; only its checksum is refreshed.
                if (!fileModification.Type.Contains(ModificationType.Added))
                {
                    fileModification.Type = CalculateModificationType(fileModification, file);
                }
            }
        }

        /// <summary>
        ///     Handler for a file that has been renamed in Workormode.
        /// </summary>
        /// <param name="file">
        ///     The file renamed.
        /// </param>
        public void OnFileRenamed([NotNull] IFile file)
        {
            // The action is recorded before the lookup, so renames of untracked files still show
            // in the buffer.
            this.actionBuffer.Add(new KeyValuePair<string, string>("FileRenamed", file.FullPath));
            TraceLogger.Info("[ModificationTree] RENAMED FILE '{0}'", file.FullPath);

            FileModification fileModification;
            if (!this.TryGetModification(file, out fileModification))
            {
                return;
            }

            // The live name is set before any type calculation, which compares it with
            // OriginalName.
            fileModification.CurrentName = file.Name;
            // A rename of a baseline file that was neither added nor moved is typed again, then
            // ResolveDoubleRenames untangles renames that swap names.
            if (!fileModification.Type.Contains(ModificationType.Added) && !fileModification.Type.Contains(ModificationType.Moved))
            {
                fileModification.Type = CalculateModificationType(fileModification, file);
                this.ResolveDoubleRenames(fileModification, file);
            }
            else
            {
                // An Added file has no real baseline, so its original path and name follow the new
                // name and it stays a plain addition under that name.
                if (fileModification.Type.Contains(ModificationType.Added))
                {
                    fileModification.OriginalPath = KnownMirrors.Combine(fileModification.Parent.OriginalPath, fileModification.CurrentName);
                    fileModification.OriginalName = fileModification.CurrentName;
                }

                // The new name may bring back a node deleted earlier; if History returns none, the
                // handling ends here.
                var history = this.History.RestoreFileModification(file, this.checksumProvider);
                var historyItem = history.CurrentModification as FileModification;
                if (historyItem == null)
                {
                    return;
                }

                // The restored node takes the checksum already computed for the renamed node, so
                // its Changed flag reflects the live content.
                historyItem.CurrentChecksum = fileModification.CurrentChecksum;
                historyItem.IsCurrentChecksumInvalid = !this.checksumProvider.IsValidChecksum(historyItem.CurrentChecksum);

                historyItem.Type = CalculateModificationType(historyItem, file);

                // A restored node whose parent paths differ is attached to the renamed node's
                // parent.
                if (historyItem.Type.Contains(ModificationType.Moved))
                {
                    MoveModification(historyItem, fileModification.Parent);
                }

                // The renamed node leaves the tree and the restored node takes its place in the
                // index, keyed by the live file.
                this.RemoveModification(fileModification);

                this.AllModifications.RemoveValue(historyItem);
                this.AllModifications.AddByKey(file, historyItem);

                this.DeleteHistory(historyItem);
            }
        }

        /// <summary>
        ///     Handler for a directory that has been deleted in Workormode.
        /// </summary>
        /// <param name="directory">
        ///     The directory deleted.
        /// </param>
        public void OnDirectoryDeleted([NotNull] IDirectory directory)
        {
            // The action is recorded before the lookup, which throws for an unindexed directory.
            this.actionBuffer.Add(new KeyValuePair<string, string>("DirectoryDeleted", directory.FullPath));
            TraceLogger.Info("[ModificationTree] DELETED DIRECTORY '{0}'", directory.FullPath);

            // The directory must already be indexed; GetModification throws
            // InvalidOperationException otherwise.
            var directoryModification = (DirectoryModification)this.GetModification(directory);

            // While initializing, the directory leaves the baseline and is cut off from its parent
            // node.
            if (this.mode == ModificationTreeMode.Initializing)
            {
                this.RemoveModification(directoryModification);
                directoryModification.Parent = null;
                return;
            }

            // Kept in History so a later add or rename can restore the directory and its subtree
            // as a move.
            this.History.Add(directoryModification);
            // Added then deleted leaves nothing to show, so the node leaves the tree.
            if (directoryModification.Type == ModificationType.Added)
            {
                this.RemoveModification(directoryModification);
            }
            else if (directoryModification.Type.Contains(ModificationType.Moved))
            {
                // A moved directory that is deleted goes back under its original parent.
                // GetParentModification searches by OriginalPath when that parent directory no
                // longer exists, and throws if it finds none.
                IDirectory parentDirectory = this.fileRepository.GetDirectory(KnownMirrors.GetParentPath(directoryModification.OriginalPath));
                DirectoryModification parent = this.GetParentModification(parentDirectory, directoryModification.OriginalPath);

                directoryModification.CurrentName = directoryModification.OriginalName;
                directoryModification.Type = ModificationType.Deleted;

                MoveModification(directoryModification, parent);
            }
            else
            {
                // A baseline directory becomes Deleted under its original name. It and every
                // descendant are re-keyed by items fetched from their current paths, so the whole
                // subtree stays reachable by path.
                directoryModification.CurrentName = directoryModification.OriginalName;
                directoryModification.Type = ModificationType.Deleted;

                this.AllModifications.AddByValue(directoryModification, directory.Repository.GetDirectory(directoryModification.CurrentPath));

                // Descendants mixes directories and files, so the node type decides whether
                // GetDirectory or GetFile supplies the key.
                foreach (var mod in directoryModification.Descendants)
                {
                    if (mod is DirectoryModification)
                    {
                        this.AllModifications.AddByValue(mod, directory.Repository.GetDirectory(mod.CurrentPath));
                    }
                    else
                    {
                        this.AllModifications.AddByValue(mod, directory.Repository.GetFile(mod.CurrentPath));
                    }
                }
            }
        }

        /// <summary>
        ///     Handler for a directory that has been added in Workormode.
        /// </summary>
        /// <param name="directory">
        ///     The directory added.
        /// </param>
        public void OnDirectoryAdded([NotNull] IDirectory directory)
        {
            // The action is recorded before the lookups, so ignored additions still appear.
            this.actionBuffer.Add(new KeyValuePair<string, string>("DirectoryAdded", directory.FullPath));
            TraceLogger.Info("[ModificationTree] ADDED DIRECTORY '{0}'", directory.FullPath);

            DirectoryModification dirModification;
            // A directory with no parent path sits at the repository top level. It only gets a
            // node when its name is a known mirror.
            string parentPath = KnownMirrors.GetParentPath(directory.RepositoryPath);
            if (string.IsNullOrEmpty(parentPath))
            {
                this.AddMirrorCandidate(directory);
                return;
            }

            // A parent with no node means the directory lies outside the tracked tree, and the
            // event is dropped.
            var parentDirectory = this.fileRepository.GetDirectory(parentPath);
            if (!this.TryGetModification(parentDirectory, out dirModification))
            {
                return;
            }

            // While initializing, the directory joins the baseline typed None.
            if (this.mode == ModificationTreeMode.Initializing)
            {
                this.InitializeDirectoryAdded(directory, dirModification);
            }
            else
            {
                // directory moved? try to restore directory modification
                var history = this.History.RestoreDirectoryModification(directory);
                // No node came back from History, so the directory is new and is added as Added.
                if (history == null)
                {
                    this.AddDirectory(dirModification, directory, ModificationType.Added);
                    return;
                }

                // The node is moved under the new parent before the type is computed, because
                // IsMove compares its parent's paths with its own.
                MoveModification(history.CurrentModification, dirModification);
                history.CurrentModification.CurrentName = directory.Name;

                // Gets Renamed when the directory came back under another name, Moved when its
                // parent changed; Moved replaces Renamed when both hold.
                history.CurrentModification.Type = CalculateModificationType(history.CurrentModification, directory);
                // The restored node leaves History and is re-indexed by the live directory,
                // dropping the key it had while deleted.
                this.DeleteHistory(history.CurrentModification);
                this.AllModifications.RemoveValue(history.CurrentModification);
                this.AllModifications.AddByValue(history.CurrentModification, directory);
            }
        }

        /// <summary>
        ///     Handler for a directory that has been renamed in Workormode. 
        /// </summary>
        /// <param name="oldRepositoryPath">
        ///     The old repository path.
        /// </param>
        /// <param name="directory">
        ///     The directory renamed
        /// </param>
        public void OnDirectoryRenamed(string oldRepositoryPath, [NotNull] IDirectory directory)
        {
            // Both the old repository path and the new full path go to the log, but only the new
            // path goes to the buffer.
            this.actionBuffer.Add(new KeyValuePair<string, string>("DirectoryRenamed", directory.FullPath));
            TraceLogger.Info("[ModificationTree] RENAMED DIRECTORY '{0}' to '{1}'", oldRepositoryPath, directory.FullPath);

            DirectoryModification dirModification;
            if (!this.TryGetModification(directory, out dirModification))
            {
                return;
            }

            // The live name is set first, because CalculateModificationType compares it with
            // OriginalName.
            dirModification.CurrentName = directory.Name;
            // A baseline directory renamed in place is typed again; unlike the file handler, there
            // is no swap resolution.
            if (!dirModification.Type.Contains(ModificationType.Added) && !dirModification.Type.Contains(ModificationType.Moved))
            {
                dirModification.Type = CalculateModificationType(dirModification, directory);
            }
            else
            {
                // An Added directory has no real baseline, so its original path and name follow
                // the new name.
                if (dirModification.Type.Contains(ModificationType.Added))
                {
                    dirModification.OriginalPath = KnownMirrors.Combine(dirModification.Parent.OriginalPath, dirModification.CurrentName);
                    dirModification.OriginalName = dirModification.CurrentName;
                }

                // The new name may bring back a directory deleted earlier; if History returns
                // none, handling ends here.
                var history = this.History.RestoreDirectoryModification(directory);
                if (history == null)
                {
                    return;
                }

                // The renamed node leaves the tree before the restored node is typed and indexed
                // in its place.
                this.RemoveModification(dirModification);

                history.CurrentModification.CurrentName = directory.Name;
                history.CurrentModification.Type = CalculateModificationType(history.CurrentModification, directory);

                this.DeleteHistory(history.CurrentModification);
                this.AllModifications.RemoveValue(history.CurrentModification);
                this.AllModifications.AddByKey(directory, history.CurrentModification);
            }
        }

        /// <summary>
        ///     Removes a modification from the modification tree.
        /// </summary>
        /// <param name="modification">
        ///     The modification to delete. Should not be null.
        /// </param>
        public void Remove([NotNull] Modification modification)
        {
            // Unlike RemoveModification, a null argument throws here.
            if (modification == null)
            {
                throw new ArgumentNullException("modification");
            }

            // Removes the node from the tree and index first, then drops it from History so it
            // cannot be restored later.
            this.RemoveModification(modification);
            this.DeleteHistory(modification);
        }

        /// <summary>
        ///     Deletes all history for a given modification.
        /// </summary>
        /// <param name="modification">
        ///     The modification which history to delete. Should not be <c>null</c>.
        /// </param>
        public void DeleteHistory([NotNull] Modification modification)
        {
            if (modification == null)
            {
                throw new ArgumentNullException("modification");
            }

            // Only History changes; the node's place in the tree and index is untouched.
            this.History.Remove(modification);
        }

        /// <summary>
        ///     Finds a specific modification.
        /// </summary>
        /// <param name="path">
        ///     The full path from the modification.
        /// </param>
        /// <returns>
        ///     The found modification. <c>null</c> when no modification has been found.
        /// </returns>
        public Modification FindModification(string path)
        {
            // Two passes: a match on OriginalPath wins over a match on CurrentPath, and both use
            // ordinal, case-sensitive string equality. Example: a node renamed from "a" to "b" is
            // found by "a" in the first pass and by "b" in the second.
            Modification modification = this.AllModifications.FirstOrDefaultValue(m => m.OriginalPath == path);
            if (modification == null)
            {
                modification = this.AllModifications.FirstOrDefaultValue(m => m.CurrentPath == path);
            }

            return modification;
        }

        /// <summary>
        /// Gets the modification of a repository item.
        /// </summary>
        /// <param name="item">The repository item to get the modification for.</param>
        /// <returns>The modification of the given repository item.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the repository item does not have a modification.</exception>
        public Modification GetModification(IRepositoryItem item)
        {
            // The indexer's KeyNotFoundException is turned into InvalidOperationException that
            // names the item's repository path.
            try
            {
                return this.AllModifications[item];
            }
            catch (KeyNotFoundException e)
            {
                throw new InvalidOperationException(string.Format("The repository item '{0}' has no modification", item.RepositoryPath), e);
            }
        }

        /// <summary>
        /// Gets the modification of a repository item.
        /// </summary>
        /// <param name="item">The repository item to get the modification for.</param>
        /// <param name="throwException">If true, the method throws an exception if the modification is not there. If false, the method returns null.</param>
        /// <returns>The modification of the given repository item.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the repository item does not have a modification.</exception>
        public Modification GetModification(IRepositoryItem item, bool throwException)
        {
            // With throwException false, a missing item gives null instead of an exception.
            if (throwException)
            {
                return this.GetModification(item);
            }
            else
            {
                Modification modification;
                if (this.AllModifications.TryGetValue(item, out modification))
                {
                    return modification;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reports only whether the item is indexed; History and unindexed tree nodes are not
        /// consulted.
        /// </summary>
        public bool HasModification(IRepositoryItem item)
        {
            return this.AllModifications.ContainsKey(item);
        }

        /// <summary>
        /// Writes one line per buffered action as "N. ModAction: Kind: path". N starts at the
        /// buffer's CurrentActionIndex and drops by one per line; for example, an index of 12 with
        /// three entries numbers them 12, 11 and 10.
        /// </summary>
        public string GetActionInformation()
        {
            var str = new StringBuilder();
            var cnt = this.actionBuffer.CurrentActionIndex;
            foreach (var line in this.actionBuffer.GetAll())
            {
                str.AppendFormat("{0}. ModAction: {1}: {2}", cnt, line.Key, line.Value);
                str.AppendLine();
                cnt--;
            }

            return str.ToString();
        }

        /// <summary>
        /// A missing item is Deleted whatever else holds. Renamed and Moved are assigned, not
        /// added, so a renamed and moved item is Moved alone, while a checksum difference adds
        /// Changed on top. Example: a renamed file with new content gives Renamed plus Changed.
        /// Directory nodes never get Changed.
        /// </summary>
        internal static ModificationType CalculateModificationType(Modification modification, IRepositoryItem repositoryItem)
        {
            if (repositoryItem.Exists == false)
            {
                return ModificationType.Deleted;
            }

            var type = ModificationType.None;

            if (modification.OriginalName != repositoryItem.Name)
            {
                type = ModificationType.Renamed;
            }

            if (IsMove(modification, repositoryItem))
            {
                type = ModificationType.Moved;
            }

            var fileModification = modification as FileModification;
            if (fileModification != null && fileModification.CurrentChecksum != fileModification.OriginalChecksum)
            {
                type = type.Add(ModificationType.Changed);
            }

            return type;
        }

        /// <summary>
        /// Only the tree links change: the node is detached from its old parent and attached to the
        /// target. AllModifications and the node's type are left as they are.
        /// </summary>
        internal static void MoveModification(Modification toMove, DirectoryModification moveTarget)
        {
            if (toMove == null)
            {
                throw new ArgumentNullException("toMove");
            }

            if (moveTarget == null)
            {
                throw new ArgumentNullException("moveTarget");
            }

            // Moving onto the current parent does nothing, so callers can call this without
            // checking first.
            if (moveTarget.Equals(toMove.Parent))
            {
                return;
            }

            if (toMove.Parent != null)
            {
                toMove.Parent.RemoveChild(toMove);
            }

            moveTarget.AddChild(toMove);
        }

        /// <summary>
        /// Walks the repository depth first, adding each directory and recursing into it before
        /// adding the files of the current level. Every node is typed None, so the result is a pure
        /// baseline.
        /// </summary>
        internal void AddContentOfDirectoryToModificationTree(DirectoryModification parent)
        {
            foreach (var dir in this.fileRepository.GetDirectories(parent.CurrentPath))
            {
                var dirModification = this.AddDirectory(parent, dir, ModificationType.None);
                this.AddContentOfDirectoryToModificationTree(dirModification);
            }

            foreach (var file in this.fileRepository.GetFiles(parent.CurrentPath, true))
            {
                this.AddFile(parent, file, ModificationType.None);
            }
        }

        /// <summary>
        /// If the directory is already indexed, its existing node is returned and nothing is
        /// created. A new node is registered before it is attached, so children attached to it
        /// later are indexed through OnChildModificationAdded.
        /// </summary>
        internal DirectoryModification AddDirectory([NotNull] DirectoryModification parentModification, [NotNull] IDirectory directory, ModificationType type)
        {
            if (parentModification == null)
            {
                throw new ArgumentNullException("parentModification");
            }

            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }

            if (this.AllModifications.ContainsKey(directory))
            {
                return this.AllModifications[directory] as DirectoryModification;
            }

            var modification = new DirectoryModification(directory.Name, directory.RepositoryPath, type);

            registry.Register(modification, this.OnChildModificationAdded);

            // The node that AddChild returns, not the one just constructed, is what gets indexed
            // and returned.
            var modificationInsideTheTree = parentModification.AddChild(modification);

            // Checked again because, if AddChild raises ModificationAdded on a registered parent,
            // the handler may have indexed the node already.
            if (!this.AllModifications.ContainsKey(directory))
            {
                this.AllModifications.AddByKey(directory, modificationInsideTheTree);
            }

            return modificationInsideTheTree;
        }

        /// <summary>
        /// If the file is already indexed, its node is returned unchanged. A new node is not put
        /// into AllModifications here; indexing relies on the parent's ModificationAdded handler.
        /// </summary>
        internal FileModification AddFile(DirectoryModification parentModification, IFile file, ModificationType type)
        {
            if (parentModification == null)
            {
                throw new ArgumentNullException("parentModification");
            }

            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (this.AllModifications.ContainsKey(file))
            {
                return this.AllModifications[file] as FileModification;
            }

            // The second argument is true for repository paths starting with "KRC:" in any letter
            // case; what it changes is up to the checksum provider.
            var checksum = this.checksumProvider.GetChecksum(file, file.RepositoryPath.StartsWith("KRC:", StringComparison.InvariantCultureIgnoreCase));
            var isCurrentChecksumInvalid = !this.checksumProvider.IsValidChecksum(checksum);

            // OriginalPath is built from the parent's OriginalPath, so a file created under a
            // moved directory records its path in the directory's baseline location.
            var modification = new FileModification(file.Name, checksum, file.RepositoryPath, type)
            {
                IsCurrentChecksumInvalid = isCurrentChecksumInvalid,
                OriginalPath = KnownMirrors.Combine(parentModification.OriginalPath, file.Name),
            };

            return parentModification.AddChild(modification);
        }

        /// <summary>
        /// Gives a top-level directory a node under the root only when its name plus a colon is a
        /// known mirror. An existing index entry for the directory is overwritten, not duplicated.
        /// </summary>
        internal void AddMirrorCandidate(IDirectory directory)
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }

            var mirrorCandidate = string.Format("{0}:", directory.Name);
            if (!KnownMirrors.IsKnownMirror(mirrorCandidate))
            {
                return;
            }

            var modification = new DirectoryModification(directory.Name, directory.RepositoryPath, ModificationType.None);

            registry.Register(modification, this.OnChildModificationAdded);

            var modificationInTheTree = this.RootModification.AddChild(modification);

            if (this.AllModifications.ContainsKey(directory))
            {
                this.AllModifications[directory] = modificationInTheTree;
            }
            else
            {
                this.AllModifications.AddByKey(directory, modificationInTheTree);
            }

            // Both names take the colon form after the node is attached, while its repository path
            // stays the plain one.
            modificationInTheTree.OriginalName = mirrorCandidate;
            modificationInTheTree.CurrentName = mirrorCandidate;

            TraceLogger.Debug("Mirror '{0}' was added to repository", modificationInTheTree.CurrentName);
        }

        internal void DebugOutput()
        {
            foreach (var mod in this.RootModification.Descendants)
            {
            }
        }

        /// <summary>
        ///     Gets the parent modification for the parent directory.
        /// </summary>
        /// <param name="parentDirectory">
        ///     The parent directory.
        /// </param>
        /// <param name="repositoryPath">
        ///     The directory's repository path. Used to search the parent in the modification tree
        ///     if the <paramref name="parentDirectory"/> does not exist.
        /// </param>
        /// <returns>
        ///     The parent modification.
        /// </returns>
        internal DirectoryModification GetParentModification(IDirectory parentDirectory, string repositoryPath)
        {
            // When the parent directory still exists, its indexed node is used; GetModification
            // throws if it has none.
            if (parentDirectory != null && parentDirectory.Exists)
            {
                return this.GetModification(parentDirectory) as DirectoryModification;
            }

            // Otherwise the parent is searched by baseline location. Example: for "KRC:\R1\Sub"
            // the node whose OriginalPath equals "KRC:\R1" is returned.
            var parentDirectoryPath = Path.GetDirectoryName(repositoryPath);

            var modification = this.AllModifications.ValuesOfType<DirectoryModification>().FirstOrDefault(m => Normalize.ArePathsEqual(m.OriginalPath, parentDirectoryPath));
            if (modification == null)
            {
                throw new InvalidOperationException(string.Format("The directory '{0}' has no parent modification", repositoryPath));
            }

            return modification;
        }

        /// <summary>
        /// Path.GetFileName returns null only for a null path, so this rejects a null RootPath
        /// before anything is cleared.
        /// </summary>
        internal void InitializeNew()
        {
            if (Path.GetFileName(this.fileRepository.RootPath) == null)
            {
                throw new InvalidOperationException("Modification tree could not be initialized, because root path is invalid.");
            }

            // The index is emptied and replaced by a root with empty name and path. Only top-level
            // directories whose name plus a colon is a known mirror are taken; other directories
            // and top-level files stay outside the tree.
            this.AllModifications.Clear();
            this.RootModification = new DirectoryModification(string.Empty, string.Empty, ModificationType.None);

            foreach (IDirectory dir in this.fileRepository.GetDirectories(this.fileRepository.RootPath))
            {
                string mirrorCandidate = string.Format("{0}:", dir.Name);
                if (KnownMirrors.IsKnownMirror(mirrorCandidate))
                {
                    DirectoryModification mirrorModification = this.AddDirectory(this.RootModification, dir, ModificationType.None);
                    // Here only the current name gets the colon form; the original name stays the
                    // plain directory name.
                    mirrorModification.CurrentName = mirrorCandidate;
                    this.AddContentOfDirectoryToModificationTree(mirrorModification);
                }
            }
        }

        /// <summary>
        /// Moves a modification to a new parent modification.
        /// </summary>
        /// <param name="modificationToMove">The modification to move.</param>
        /// <param name="parent">The new parent modification.</param>
        internal void Move([NotNull] Modification modificationToMove, [NotNull] DirectoryModification parent)
        {
            // While the move runs, the target's ModificationAdded subscription is dropped, and the
            // index is updated explicitly instead. The finally block restores the subscription
            // even if a lookup throws.
            if (modificationToMove == null)
            {
                throw new ArgumentNullException("modificationToMove");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            try
            {
                this.registry.Unregister(parent);

                ModificationTree.MoveModification(modificationToMove, parent);

                // The node is re-keyed by the item at its new current path, replacing whatever key
                // it had before.
                if (modificationToMove is FileModification)
                {
                    var item = this.Repository.GetFile(modificationToMove.CurrentPath);
                    this.AllModifications.RemoveValue(modificationToMove);
                    this.AllModifications.AddByKey(item, modificationToMove);
                }
                else
                {
                    var dir = (DirectoryModification)modificationToMove;
                    var item = this.Repository.GetDirectory(modificationToMove.CurrentPath);
                    this.AllModifications.RemoveValue(modificationToMove);
                    this.AllModifications.AddByKey(item, modificationToMove);

                    // Each child is moved into its own, unchanged parent, so MoveModification does
                    // nothing. The call still re-keys the child by its new path and recurses into
                    // subdirectories; the copy made by ToList is what the loop runs over.
                    foreach (var mod in dir.Children.ToList())
                    {
                        this.Move(mod, dir);
                    }
                }
            }
            finally
            {
                this.registry.Register(parent, this.OnChildModificationAdded);
            }
        }

        /// <summary>
        /// A null node is ignored. The node leaves the index, raises its Removed notification, and
        /// is taken out of its parent's Children, but its Parent property is not cleared here.
        /// </summary>
        internal void RemoveModification(Modification modification)
        {
            if (modification == null)
            {
                return;
            }

            this.AllModifications.RemoveValue(modification);
            modification.RaiseRemoved();

            if (modification.Parent != null)
            {
                modification.Parent.Children.Remove(modification);
            }
        }

        /// <summary>
        /// Makes the current state the baseline: Deleted nodes are removed, all others get original
        /// name, path and checksum set to current and type None. History is then emptied.
        /// </summary>
        internal void Reset()
        {
            this.ResetDirectoryModification(this.RootModification);
            this.History.Clear();
        }

        /// <summary>
        /// Reports a move in two cases. The first is when the node hangs under a parent whose
        /// OriginalPath is not the parent part of its own OriginalPath. The second is when the
        /// parent part of its current path differs from that of the live item. Example:
        /// OriginalPath "KRC:/R1/a.src" under a parent with OriginalPath "KRC:/R2" is a move. The
        /// node must have a parent.
        /// </summary>
        private static bool IsMove(Modification modification, IRepositoryItem repositoryItem)
        {
            if (
                !Normalize.ArePathsEqual(
                    modification.Parent.OriginalPath,
                    KnownMirrors.GetParentPath(modification.OriginalPath)))
            {
                return true;
            }

            if (
                !Normalize.ArePathsEqual(
                    KnownMirrors.GetParentPath(modification.CurrentPath),
                    KnownMirrors.GetParentPath(repositoryItem.RepositoryPath)))
            {
                return true;
            }

            return false;
        }

        private void ActivateInitializingMode()
        {
            this.Reset();
        }

        private void CalculateAndSaveCurrentChecksum(IFile file, FileModification modification)
        {
            // Uses the same "KRC:" rule as AddFile, so checksums taken at creation and on later
            // changes are comparable.
            modification.CurrentChecksum = this.checksumProvider.GetChecksum(file, file.RepositoryPath.StartsWith("KRC:", StringComparison.InvariantCultureIgnoreCase));
            modification.IsCurrentChecksumInvalid = !this.checksumProvider.IsValidChecksum(modification.CurrentChecksum);
        }

        /// <summary>
        /// Runs for each child attached to a registered directory. An already indexed node returns
        /// at once; a directory node is registered, indexed and walked recursively, so attaching a
        /// whole subtree indexes all of it.
        /// </summary>
        private void EnsureModificationIsInAllModifications(Modification modification)
        {
            if (this.AllModifications.ContainsValue(modification))
            {
                return;
            }

            var dirModification = modification as DirectoryModification;
            if (dirModification != null)
            {
                this.registry.Register(dirModification, this.OnChildModificationAdded);

                var dir = this.fileRepository.GetDirectory(dirModification.CurrentPath);
                this.AllModifications.AddByKey(dir, dirModification);

                foreach (var mod in dirModification.Children)
                {
                    this.EnsureModificationIsInAllModifications(mod);
                }
            }

            var fileModification = modification as FileModification;
            if (fileModification != null)
            {
                var file = this.fileRepository.GetFile(fileModification.CurrentPath);
                // A Deleted file node does not take the key of an item that is already indexed,
                // which leaves the live file's node in place.
                if (this.AllModifications.ContainsKey(file))
                {
                    if (fileModification.Type.Contains(ModificationType.Deleted))
                    {
                        return;
                    }
                }

                this.AllModifications.AddByKey(file, fileModification);
            }
        }

        /// <summary>
        /// The directory joins the baseline: its original name and path are set from the current
        /// ones and its type is None.
        /// </summary>
        private void InitializeDirectoryAdded(IDirectory directory, DirectoryModification parentModification)
        {
            var modification = this.AddDirectory(parentModification, directory, ModificationType.None);
            modification.OriginalName = modification.CurrentName;
            modification.OriginalPath = modification.CurrentPath;
            modification.Type = ModificationType.None;
        }

        private void InitializeFileAdded(IFile file, DirectoryModification parentModification)
        {
            var modification = this.AddFile(parentModification, file, ModificationType.None);
            // AddFile may return an existing node, so the baseline is copied from its current
            // checksum, name and path instead of assuming a fresh node.
            modification.OriginalChecksum = modification.CurrentChecksum;

            modification.OriginalName = modification.CurrentName;
            modification.OriginalPath = modification.CurrentPath;
            modification.Type = ModificationType.None;
        }

        private void InitializeFileChanged(IFile file)
        {
            // The file must already be indexed; GetModification throws otherwise.
            var fileModification = (FileModification)this.GetModification(file);

            CalculateAndSaveCurrentChecksum(file, fileModification);
            // While initializing, changed content becomes the new baseline, so the file stays
            // None.
            fileModification.OriginalChecksum = fileModification.CurrentChecksum;
            fileModification.Type = ModificationType.None;
        }

        private void OnChildModificationAdded(object sender, ModificationEventArgs e)
        {
            this.EnsureModificationIsInAllModifications(e.Modification);
        }

        private void ResetDirectoryModification(DirectoryModification modification)
        {
            // Depth first, parent before children. The children are copied first because
            // ResetModification may remove Deleted children from Children during the loop.
            this.ResetModification(modification);

            foreach (var mod in modification.Children.ToList())
            {
                var dirModification = mod as DirectoryModification;
                if (dirModification != null)
                {
                    this.ResetDirectoryModification(dirModification);
                }
                else
                {
                    this.ResetModification(mod);
                }
            }
        }

        private void ResetModification(Modification modification)
        {
            // Deleted nodes are dropped; all others take their current name, path and checksum as
            // baseline and are typed None.
            if (modification.Type == ModificationType.Deleted)
            {
                this.RemoveModification(modification);
            }
            else
            {
                modification.OriginalName = modification.CurrentName;
                modification.OriginalPath = modification.CurrentPath;

                var fileModification = modification as FileModification;
                if (fileModification != null)
                {
                    fileModification.OriginalChecksum = fileModification.CurrentChecksum;
                }

                modification.Type = ModificationType.None;
            }
        }

        private bool ResolveAddMovedFile(DirectoryModification parentModification, IFile file)
        {
            // Due to a special behavior in LANDALIA.WorkVisual we cannot be sure that a file which has been added is realy new
            // This situation can occure, if there are identical files (content and path) in the device and in the project.
            // If the file is moved (e.g. we rename IR_1 to IR_1_Old), and create a new file with same name (IR_1),
            // LANDALIA.WorkVisual recognizes this file as changed and sends both informations (IR_1 renamed and changed).
            // As a result we do not get a Add event for this file.
            // We now use a heuristic by searching a Moved or Renamed file with the same original path as the current path of the new file.
            // This will help to properly display, that the new file is added and the original file was moved or renamed.
            // (see ModifyFileTests.ModifyFileTests.Modify_ModificationIsRenamedAndCreateNewFile_RenamedAndAdded)
            var modification = this.AllModifications.ValuesOfType<FileModification>()
                                   .Where(f => f.Type.Contains(ModificationType.Moved) | f.Type.Contains(ModificationType.Renamed))
                                   .FirstOrDefault(f => FileOperation.AreEqual(f.OriginalPath, file.RepositoryPath));

            if (modification == null)
            {
                return false;
            }

            // The new node takes over the moved or renamed node's baseline checksum, name and
            // path. It is None, or Changed when the live content differs from that baseline.
            var checksum = this.checksumProvider.GetChecksum(file, file.RepositoryPath.StartsWith("KRC:", StringComparison.InvariantCultureIgnoreCase));
            var fileModification = new FileModification(file.Name, checksum, file.RepositoryPath, ModificationType.None);
            fileModification.IsCurrentChecksumInvalid = !this.checksumProvider.IsValidChecksum(fileModification.CurrentChecksum);
            fileModification.OriginalChecksum = modification.OriginalChecksum;
            fileModification.OriginalName = modification.OriginalName;
            fileModification.OriginalPath = modification.OriginalPath;

            // Example: a file at IR_1 is renamed and a new file appears at IR_1. The new node gets
            // the old IR_1 baseline and shows Changed only if its content differs from that
            // baseline.
            if (fileModification.CurrentChecksum != fileModification.OriginalChecksum)
            {
                fileModification.Type = ModificationType.Changed;
            }

            parentModification.AddChild(fileModification);

            // The moved or renamed node gives up its baseline: original values become current ones
            // and it is marked Added, as the file that is new under its current name.
            modification.OriginalChecksum = modification.CurrentChecksum;
            modification.OriginalPath = modification.CurrentPath;
            modification.OriginalName = modification.CurrentName;
            modification.Type = ModificationType.Added;

            return true;
        }

        /// <summary>
        /// Untangles renames that cross. Example: baselines x and y, renamed x to t, y to x, then t
        /// to y. The last call finds y's node at x, the original path of x's node. The two nodes
        /// swap baselines, so each shows as an in-place file compared with its own content, not as
        /// two renames.
        /// </summary>
        private void ResolveDoubleRenames(FileModification currentModification, IFile currentFile)
        {
            // Only nodes typed Moved or Renamed take part.
            if (currentModification.Type.ContainsNot(ModificationType.Moved) && currentModification.Type.ContainsNot(ModificationType.Renamed))
            {
                return;
            }

            var originalPath = currentModification.OriginalPath;
            // The crossing applies only when another file now sits at this node's original path
            // and that file is indexed.
            if (!this.fileRepository.FileExists(originalPath))
            {
                return;
            }

            var otherFile = this.fileRepository.GetFile(originalPath);
            FileModification otherModification;
            if (!this.TryGetModification(otherFile, out otherModification))
            {
                return;
            }

            // The other file can be the same node, and then there is nothing to swap.
            if (ReferenceEquals(currentModification, otherModification))
            {
                return;
            }

            // A copy of this node's baseline, taken before it is overwritten, so the other node
            // can receive it afterwards.
            var fileModification = new FileModification(currentModification.CurrentName, currentModification.OriginalName, currentModification.CurrentChecksum, currentModification.OriginalChecksum, currentModification.OriginalPath, currentModification.Type);
            currentModification.OriginalPath = otherModification.OriginalPath;
            currentModification.OriginalName = otherModification.OriginalName;
            currentModification.OriginalChecksum = otherModification.OriginalChecksum;
            currentModification.Type = CalculateModificationType(currentModification, currentFile);

            otherModification.OriginalPath = fileModification.OriginalPath;
            otherModification.OriginalName = fileModification.OriginalName;
            otherModification.OriginalChecksum = fileModification.OriginalChecksum;
            otherModification.Type = CalculateModificationType(otherModification, otherFile);
        }

        /// <summary>
        /// The indexed node is cast to T without a check, so asking for the wrong node type throws
        /// InvalidCastException instead of returning false.
        /// </summary>
        private bool TryGetModification<T>(IRepositoryItem item, out T modification) where T : Modification
        {
            modification = null;

            Modification modificationInBase;
            if (this.AllModifications.TryGetValue(item, out modificationInBase))
            {
                modification = (T)modificationInBase;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pairs each directory node with the handler it was subscribed with, so Unregister can
        /// unsubscribe exactly that handler. Both operations run under one lock, and a node
        /// registered twice keeps its first handler.
        /// </summary>
        private class EventRegistry
        {
            private readonly Dictionary<Modification, EventHandler<ModificationEventArgs>> events = new Dictionary<Modification, EventHandler<ModificationEventArgs>>();
            private readonly object modificationAddedLock = new object();

            public void Register(DirectoryModification modification, EventHandler<ModificationEventArgs> eventHandler)
            {
                lock (modificationAddedLock)
                {
                    if (this.events.ContainsKey(modification))
                    {
                        return;
                    }

                    modification.ModificationAdded += eventHandler;
                    this.events[modification] = eventHandler;
                }
            }

            public void Unregister(DirectoryModification modification)
            {
                lock (modificationAddedLock)
                {
                    EventHandler<ModificationEventArgs> eventHandler;
                    if (events.TryGetValue(modification, out eventHandler))
                    {
                        events.Remove(modification);
                        modification.ModificationAdded -= eventHandler;
                    }
                }
            }
        }
    }
}
