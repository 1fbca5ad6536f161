/*
 * Presents one existing directory as a node in a tree view and keeps that node in step with the
 * directory object and with the DirectoryModification that the modification tree holds for it. The
 * constructor fetches the modification, derives the node state and debug state, and then
 * subscribes to directory, modification and debug-state events; Dispose removes those
 * subscriptions. Add, delete, rename and modification events update children, state, display name
 * and sort position, and their UI work runs through the dispatcher. Cut, copy and paste use the
 * clipboard's file drop list, and a paste is treated as a copy or a move according to the
 * clipboard's drop-effect data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Debugging;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Properties;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.ViewModel
{
    public class ExistingDirectoryViewModel : DirectoryViewModel, IModificationHolder
    {
        /// <summary>
        /// Clipboard format that GetActionType reads to tell a cut from a copy when pasting.
        /// </summary>
        private const string DropEffect = "Preferred DropEffect";
        private readonly IDebugStates debugStates;
        private readonly IDirectory directory;
        private readonly IModificationTree modificationTree;
        /// <summary>
        /// The modification currently tracked for this directory. RefreshModification swaps it and
        /// moves the event subscriptions along with it, so only the current modification's events
        /// reach this node.
        /// </summary>
        private DirectoryModification currentDirectoryModification;
        /// <summary>
        /// Name shown while a rename is in progress. RenameDirectory sets it before the move, and
        /// it is cleared on failure, on the next set, or when the Renamed event arrives.
        /// </summary>
        private string previewDisplayName;

        public ExistingDirectoryViewModel(ParentNodeViewModel parent, ITreeManager treeManager, IDispatcher dispatcher, [NotNull] IDirectory directory, IMessageBox messageBox, [NotNull] IModificationTree modificationTree, [NotNull] IDebugStates debugStates)
            : base(parent, treeManager, dispatcher, true)
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }
            if (modificationTree == null)
            {
                throw new ArgumentNullException("modificationTree");
            }
            if (debugStates == null)
            {
                throw new ArgumentNullException("debugStates");
            }

            this.directory = directory;
            this.modificationTree = modificationTree;
            this.debugStates = debugStates;

            MessageBox = messageBox;

            // The modification is read here so that UpdateState and AttachEvents work with the
            // same instance. RefreshModification swaps it again only if the tree now returns a
            // different object.
            currentDirectoryModification = modificationTree.GetModification(directory) as DirectoryModification;
            UpdateState();
            // DebugState must be assigned before AttachEvents runs; otherwise the debug-state
            // change handler is never subscribed.
            DebugState = debugStates.GetDebugState(directory);
            AttachEvents();
        }

        /// <summary>
        /// Lazily yields this directory's own modification first, followed by every descendant
        /// modification in the order Descendants returns them.
        /// </summary>
        public IEnumerable<Modification> GetModifications()
        {
            yield return Modification;
            foreach (var modification in Modification.Descendants)
            {
                yield return modification;
            }
        }

        public override object SelectionObject
        {
            get
            {
                return new DirectoryInfo(Directory.FullPath);
            }
        }

        public override bool AllowDrop
        {
            get
            {
                return true;
            }
            // Ignores assignments, so dropping is always allowed on this node.
            set
            {
            }
        }

        public DebugState DebugState { get; private set; }

        public IDebugStates DebugStates
        {
            get
            {
                return debugStates;
            }
        }

        public IDirectory Directory
        {
            get
            {
                return directory;
            }
        }

        public override string DisplayName
        {
            get
            {
                // Shows the requested new name while a rename is pending and falls back to the
                // directory's real name otherwise.
                return previewDisplayName ?? directory.Name;
            }
            set
            {
                // Clears any earlier pending name first, so a failed rename never leaves a stale
                // preview behind.
                previewDisplayName = null;
                // Setting the current name again, for example when an edit is confirmed unchanged,
                // causes no move and no notification.
                if (directory.Name == value)
                {
                    return;
                }

                RenameDirectory(value);
                FirePropertyChanged(() => DisplayName);
            }
        }

        public bool IsAccessible
        {
            get
            {
                return Directory.IsAccessible;
            }
        }

        public override bool IsEditable
        {
            get
            {
                // Editing is blocked while a debugger is attached to this directory, and for nodes
                // that sit directly under the repository node. CanCut, CanDelete and CanPaste all
                // follow this value.
                return !(DebugState != null && DebugState.IsDebuggerAttached || Parent is RepositoryViewModel);
            }
            set
            {
                // Editability is derived only from the debug state and the parent, so assigning it
                // is rejected.
                throw new InvalidOperationException();
            }
        }

        public IMessageBox MessageBox { get; private set; }

        public Mirror MirrorType
        {
            get
            {
                // Directories without a repository path are treated as unmirrored.
                if (directory.RepositoryPath == null)
                {
                    return Mirror.None;
                }

                return KnownMirrors.GetMirrorType(directory.RepositoryPath);
            }
        }

        public DirectoryModification Modification
        {
            get
            {
                return currentDirectoryModification;
            }
        }

        public IModificationTree ModificationTree
        {
            get
            {
                return modificationTree;
            }
        }

        public override object NodeObject
        {
            get
            {
                return Directory;
            }
        }

        public override object ToolTip
        {
            get
            {
                try
                {
                    // Any exception from building the description is logged and the tooltip
                    // becomes null, so a faulty modification does not break the tree's rendering.
                    return Modification.GetModificationDescription();
                }
                catch (Exception e)
                {
                    TraceLogger.Error(e.ToString());
                }

                return null;
            }
        }

        internal override string ModificationName
        {
            get
            {
                // Mirrored directories get a trailing colon; for example, a base name of "src"
                // becomes "src:".
                return MirrorType != Mirror.None ? string.Format("{0}:", base.ModificationName) : base.ModificationName;
            }
        }

        public override bool CanCopy()
        {
            // Copying needs only an existing directory, unlike cut, delete and paste, which depend
            // on IsEditable.
            return Directory != null && Directory.Exists;
        }

        public override bool CanCut()
        {
            return IsEditable;
        }

        public override bool CanDelete()
        {
            return IsEditable;
        }

        public override bool CanPaste()
        {
            return IsEditable;
        }

        public override void Copy(DataObject dataObject)
        {
            var fileDrops = dataObject.GetFileDropList();
            // Several selected nodes may write into the same data object, so the path is skipped
            // when it is already listed, which keeps entries unique.
            if (fileDrops.Contains(Directory.FullPath))
            {
                return;
            }

            fileDrops.Add(Directory.FullPath);
            dataObject.SetFileDropList(fileDrops);
        }

        public override void Cut(DataObject dataObject)
        {
            // Cut adds only the same file drop entry as Copy and writes no drop effect here.
            Copy(dataObject);
        }

        public override void Delete()
        {
            directory.Delete();
        }

        public override void MoveToRecycleBin()
        {
            // Sends the directory to the recycle bin with no confirmation prompt and no progress
            // UI, but keeps the warning for files that are too big.
            RecycleBin.Delete(
                directory.FullPath,
                DeleteOperationFlags.Silent | DeleteOperationFlags.NoConfirmation | DeleteOperationFlags.FileTooBigWarning);
        }

        public override void Paste()
        {
            StringCollection fileDrops;
            try
            {
                // Any failure while reading the clipboard is treated as an empty drop list, and
                // the paste then does nothing.
                fileDrops = Clipboard.GetFileDropList();
            }
            catch
            {
                fileDrops = new StringCollection();
            }

            if (fileDrops.Count == 0)
            {
                return;
            }

            var sourceFiles = fileDrops.OfType<string>().ToList();

            // A drop effect reported as a copy, or one that is missing or unrecognised, copies the
            // sources into this directory; only a recognised cut moves them.
            if (GetActionType() == PasteActionType.Copy)
            {
                FileOperation.Copy(Directory.FullPath, sourceFiles, MessageBox);
                return;
            }

            FileOperation.Move(Directory.FullPath, sourceFiles, MessageBox);
        }

        public override void RefreshState()
        {
            UpdateState();
            base.RefreshState();
        }

        /// <summary>
        /// Pushes a sync flag down to the loaded children only. A child directory whose repository
        /// path is a case-insensitive prefix of path is searched recursively, and a child file
        /// whose repository path equals path gets or loses the out-of-sync remark. For example,
        /// "/a/b/c.txt" descends into "/a/b" and flags the file "/a/b/c.txt".
        /// </summary>
        public override void SetSyncState(string path, bool outOfDate)
        {
            foreach (NodeViewModel child in Children)
            {
                var directory = child as ExistingDirectoryViewModel;
                if (directory != null && path.StartsWith(directory.Directory.RepositoryPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    directory.SetSyncState(path, outOfDate);
                }

                var file = child as ExistingFileViewModel;
                if (file != null && path.Equals(file.File.RepositoryPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    file.Remarks = outOfDate ? RemarksViewModels.OutOfSync : null;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed so that the directory, the modification and the debug state
                // stop calling back into a disposed node.
                DetachEvents();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only a directory directly under the repository node reports collapsing and expanding to
        /// that node.
        /// </summary>
        protected override void OnCollapsed()
        {
            var parent = Parent as RepositoryViewModel;
            if (parent != null)
            {
                parent.ChildCollapsed();
            }
        }

        protected override void OnExpanded()
        {
            var parent = Parent as RepositoryViewModel;
            if (parent != null)
            {
                parent.ChildExpanded();
            }
        }

        /// <summary>
        /// Subscribes to directory, modification and debug-state events. DetachEvents mirrors every
        /// subscription here, and both must change together.
        /// </summary>
        private void AttachEvents()
        {
            AttachModificationEvents();
            directory.FileAdded += OnFileAdded;
            directory.DirectoryAdded += OnDirectoryAdded;
            directory.Deleted += OnDirectoryDeleted;
            directory.Renamed += OnDirectoryRenamed;

            if (DebugState != null)
            {
                DebugState.PropertyChanged += OnDebugStateChanged;
            }
        }

        private void AttachModificationEvents()
        {
            // A directory without a modification entry has no modification events to listen to.
            if (Modification == null)
            {
                return;
            }

            Modification.ModificationAdded += OnModificationAdded;
            Modification.TypeChanged += OnModificationTypeChanged;
        }

        private void DetachEvents()
        {
            DetachModificationEvents();
            directory.FileAdded -= OnFileAdded;
            directory.DirectoryAdded -= OnDirectoryAdded;
            directory.Deleted -= OnDirectoryDeleted;
            directory.Renamed -= OnDirectoryRenamed;

            if (DebugState != null)
            {
                DebugState.PropertyChanged -= OnDebugStateChanged;
            }
        }

        private void DetachModificationEvents()
        {
            if (Modification == null)
            {
                return;
            }

            Modification.ModificationAdded -= OnModificationAdded;
            Modification.TypeChanged -= OnModificationTypeChanged;
        }

        private void EnsureDeletedDirectoryIsLoaded()
        {
            // Finds the nearest repository ancestor and asks it which directory node should hold
            // this deleted modification, so that node can show the deleted entry. Nothing happens
            // if either lookup fails.
            var root = GetParent<RepositoryViewModel>();
            if (root == null)
            {
                return;
            }

            var parent = root.GetParentForModification(Modification) as DirectoryViewModel;
            if (parent == null)
            {
                return;
            }

            parent.EnsureDeletedModificationIsLoaded(Modification);
        }

        private PasteActionType GetActionType()
        {
            // Only a four-byte memory stream is inspected: a first byte of 5 means Copy and 2
            // means Cut. Any other content, or no data at all, falls back to Copy.
            var memoryStream = Clipboard.GetData(DropEffect) as MemoryStream;
            if (memoryStream != null)
            {
                var data = memoryStream.ToArray();
                if (data.Length == 4)
                {
                    if (data[0] == 5)
                    {
                        return PasteActionType.Copy;
                    }

                    if (data[0] == 2)
                    {
                        return PasteActionType.Cut;
                    }
                }
            }

            return PasteActionType.Copy;
        }

        private void LogException(Exception exception, IRepositoryItem repoItem)
        {
            // When the modification tree also records its recent actions, those actions are
            // appended to the log message to help trace how the bad state arose.
            var actionBuffer = modificationTree as IModificationTreeActionBuffer;

            var sb = new StringBuilder();
            sb.AppendFormat("Error while updating view model of '{0}': {1}", repoItem.FullPath, exception);
            sb.AppendLine();
            if (actionBuffer != null)
            {
                sb.AppendLine("Following actions were performed last:");
                sb.Append(actionBuffer.GetActionInformation());
            }

            DebugLogger.WriteError(DebugLogger.DefaultCategory, sb.ToString());
        }

        private void OnDebugStateChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the debug state may change IsEditable, so the view is asked
            // to re-read it.
            FirePropertyChanged(() => IsEditable);
        }

        private void OnDirectoryAdded(object sender, DirectoryChangedEventArgs e)
        {
            // Additions are ignored until this node's children have been loaded.
            if (!Loaded)
            {
                return;
            }

            if (Dispatcher.CheckAccess())
            {
                AddNode(e.Directory);
                return;
            }

            // The cast selects the IDirectory overload of AddNode for the dispatcher call.
            Dispatcher.Invoke((Func<IDirectory, bool>)AddNode, e.Directory);
        }

        private void OnDirectoryDeleted(object sender, DirectoryChangedEventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                UpdateDelete();
                return;
            }

            // A deleted directory updates its node on the dispatcher thread, whichever thread
            // raised the event.
            Dispatcher.Invoke((Action)UpdateDelete);
        }

        private void OnDirectoryRenamed(object sender, DirectoryRenamedEventArgs e)
        {
            // The rename has finished, so the pending name is dropped and the real name is shown.
            // State, children and sort position are then rebuilt for the new path.
            previewDisplayName = null;
            FirePropertyChanged(() => DisplayName);
            UpdateState();
            ReloadChildren();
            Dispatcher.Invoke((Action)UpdatePosition);
        }

        private void OnFileAdded(object sender, FileChangedEventArgs e)
        {
            if (!Loaded)
            {
                return;
            }

            if (Dispatcher.CheckAccess())
            {
                AddNode(e.File);
                return;
            }

            // The cast selects the IFile overload of AddNode for the dispatcher call.
            Dispatcher.Invoke((Func<IFile, bool>)AddNode, e.File);
        }

        private void OnModificationAdded(object sender, ModificationEventArgs e)
        {
            if (!Loaded)
            {
                return;
            }

            if (!Dispatcher.CheckAccess())
            {
                // Re-enters this handler on the dispatcher thread with the same arguments, then
                // returns so the work is not done twice.
                Dispatcher.Invoke((Action<object, ModificationEventArgs>)OnModificationAdded, sender, e);
                return;
            }

            // Only deleted file or directory modifications are handled. Their nodes are loaded so
            // that deleted items appear under this directory, and all other modification types are
            // ignored here.
            var file = e.Modification as FileModification;
            if (file != null && file.Type == ModificationType.Deleted)
            {
                EnsureDeletedModificationIsLoaded(file);
                return;
            }

            var directory = e.Modification as DirectoryModification;
            if (directory != null && directory.Type == ModificationType.Deleted)
            {
                EnsureDeletedModificationIsLoaded(directory);
            }
        }

        private void OnModificationTypeChanged(object sender, ModificationTypeChangedEventArgs e)
        {
            // A changed modification type changes the node's state, so the state is recalculated.
            UpdateState();
        }

        private void RefreshModification()
        {
            var newModification = ModificationTree.GetModification(directory) as DirectoryModification;

            // Compares by reference: only a different modification object moves the subscriptions.
            // The old handlers are removed before the field changes, so the old object is not left
            // subscribed.
            if (!ReferenceEquals(newModification, Modification))
            {
                DetachModificationEvents();
                currentDirectoryModification = newModification;
                AttachModificationEvents();
            }
        }

        private void ReloadChildren()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke((Action)ReloadChildren);
                return;
            }

            // Each child is disposed before the list is cleared so that its event subscriptions
            // are released, and then Load rebuilds the children from the directory.
            Children.ForEach(x => x.Dispose());
            Children.Clear();
            Load();
        }

        /// <summary>
        /// Characters that RenameDirectory rejects: the double quote, the dot, angle brackets, the
        /// pipe and the control characters 0 to 31. A dot anywhere in the name therefore causes a
        /// rename to be refused.
        /// </summary>
        private static readonly char[] InvalidPathChars = new[]
        {
            '\"', '.', '<', '>', '|', (char)0, (char)1, (char)2, (char)3, (char)4, (char)5, (char)6, (char)7, (char)8, (char)9,
            (char)10, (char)11, (char)12, (char)13, (char)14, (char)15, (char)16, (char)17, (char)18, (char)19, (char)20, (char)21,
            (char)22, (char)23, (char)24, (char)25, (char)26, (char)27, (char)28, (char)29, (char)30, (char)31
        };

        private void RenameDirectory(string name)
        {
            // Names that are empty or whitespace-only are ignored without a message.
            if (string.IsNullOrEmpty(name.Trim()))
            {
                return;
            }

            try
            {
                // A rejected character raises an exception that the catch below turns into an
                // error message box.
                if (name.IndexOfAny(InvalidPathChars) >= 0)
                {
                    throw new ArgumentException(string.Format(Resources.DirectoryNameInvalid, name));
                }

                // The new repository path keeps the current parent and replaces only the last
                // segment with the new name.
                var newPath = KnownMirrors.Combine(Path.GetDirectoryName(directory.RepositoryPath), name);
                // Set before the move so the new name is shown right away. It stays until the
                // Renamed event clears it or the move fails.
                previewDisplayName = name;
                directory.Move(newPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, MessageType.Error);
                previewDisplayName = null;
            }
        }

        private void UpdateDelete()
        {
            // A node that was added or moved is simply removed, with no deleted entry loaded for
            // it first.
            if ((State & NodeState.Added) == NodeState.Added || (State & NodeState.Moved) == NodeState.Moved)
            {
                Remove();
                return;
            }

            // Make sure the deleted node is loaded,
            // so it gets the correct colour
            EnsureDeletedDirectoryIsLoaded();

            Remove();
        }

        private void UpdatePosition()
        {
            var parent = Parent as DirectoryViewModel;
            if (parent == null)
            {
                return;
            }

            int oldIndex = parent.Children.IndexOf(this);
            // The position is computed against the siblings without this node. A result equal to
            // the full child count is pulled back to the last index; for example, with four
            // children a result of 4 becomes 3.
            int newIndex = parent.NodeComparer.GetPosition(this, new List<NodeViewModel>(parent.Children.Where(c => c != this)));
            if (newIndex == parent.Children.Count)
            {
                newIndex = parent.Children.Count - 1;
            }

            // The move is skipped when the node is already in place.
            if (oldIndex != newIndex)
            {
                parent.Children.Move(oldIndex, newIndex);
            }
        }

        private void UpdateState()
        {
            if (ModificationTree == null)
            {
                return;
            }

            try
            {
                // Picks up any replacement modification first, so the state below comes from the
                // current instance.
                RefreshModification();

                // Maps the modification type directly onto the node state by its numeric value.
                NodeState state = (NodeState)Modification.Type;
                if (state == NodeState.Unchanged && state.Contains(NodeState.Added) && state.Contains(NodeState.Renamed))
                {
                    //the file has been added and renamed, but probably not expanded -> children not found
                    Refresh();
                }

                State = state;
            }
            catch (Exception ex)
            {
                LogException(ex, directory);
                State = NodeState.Unknown;
                Remarks = RemarksViewModels.StateError;
            }

            // Raised on success and on failure alike, because the tooltip text comes from the
            // modification.
            FirePropertyChanged(() => ToolTip);
        }

        /// <summary>
        /// Internal result of GetActionType. These values are unrelated to the bytes read from the
        /// clipboard.
        /// </summary>
        private enum PasteActionType
        {
            Copy = 0x00000000,
            Cut = 0x00000001
        }
    }
}
