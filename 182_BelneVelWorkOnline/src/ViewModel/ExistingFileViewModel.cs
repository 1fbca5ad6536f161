/*
 * Tree-node view models for a file browser built on a repository and its modification tree.
 * NodeViewModel is the shared base: it holds per-node UI state with change notification, one
 * static options object loaded from and saved to settings, icon lookup, and ancestor walking.
 * LazyLoadingNode is a node with no backing object that only shows a resource text.
 * ExistingFileViewModel ties one IFile to its FileModification and maps the modification type to
 * NodeState and Remarks. The constructor runs UpdateState before AttachEvents, and later file,
 * modification and debug-state events all lead back to UpdateState, Rename or the delete path.
 * Dispose unhooks all handlers and clears the tree reference, so later state updates do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using JetBrains.Annotations;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Debugging;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Properties;
using BelneVel.WorkOnline.Repository;
using Resource = global::BelneVel.WorkOnline.Properties.Resources;

namespace BelneVel.WorkOnline.ViewModel
{
    /// <summary>
    /// Node with no backing object: NodeObject is null, so the inherited IsResponsibleFor matches
    /// only a null argument, and Rename does nothing.
    /// </summary>
    public class LazyLoadingNode : NodeViewModel
    {
        public LazyLoadingNode(ParentNodeViewModel parent, IDispatcher dispatcher)
            : base(parent, dispatcher)
        {
        }

        public void Rename(string newName)
        {
        }

        public string LoadingText
        {
            get
            {
                return Resources.LazyLoadingNodeText;
            }
        }

        public override object NodeObject
        {
            get
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Node for one existing repository file, whose State, ToolTip and Remarks are taken from the
    /// file's entry in the modification tree.
    /// </summary>
    public sealed class ExistingFileViewModel : FileViewModel, IModificationHolder
    {
        private readonly IFile file;
        /// <summary>
        /// The modification whose TypeChanged and OutOfSyncChanged events are subscribed; replaced
        /// on each successful UpdateState and still read by the parameterless UpdateOutOfSync.
        /// </summary>
        private FileModification attachedModification;
        /// <summary>
        /// Set to null by Dispose; UpdateState and ToolTip check it so a disposed node stops
        /// querying the tree.
        /// </summary>
        private IModificationTree modificationTree;
        /// <summary>
        /// Name shown while a rename is pending; null means File.Name is shown.
        /// </summary>
        private string previewDisplayName;

        /// <summary>
        /// file and modificationTree throw when null, and debugStates is used directly, so it must
        /// be non-null too. UpdateState runs before AttachEvents, so the first state is computed
        /// before any file event can arrive.
        /// </summary>
        public ExistingFileViewModel(ParentNodeViewModel parent, ITreeManager treeManager, IDispatcher dispatcher, [NotNull] IFile file, IMessageBox messageBox, INodeRenameManager renameManager, [NotNull] IModificationTree modificationTree, IDebugStates debugStates)
            : base(parent, treeManager, dispatcher)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (modificationTree == null)
            {
                throw new ArgumentNullException("modificationTree");
            }

            this.file = file;
            this.modificationTree = modificationTree;
            this.MessageBox = messageBox;
            DebugState = debugStates.GetDebugState(file);
            RenameManager = renameManager;

            UpdateState();
            AttachEvents();
        }

        /// <summary>
        /// Always yields exactly one item: this file's entry from the modification tree.
        /// </summary>
        public IEnumerable<Modification> GetModifications()
        {
            yield return modificationTree.GetModification(File);
        }

        public DebugState DebugState { get; private set; }

        /// <summary>
        /// Empty when no debugger is attached. Otherwise shows the selected module's description if
        /// selected, else a not-selected or linked text, depending on IsLinked.
        /// </summary>
        public string DebugToolTip
        {
            get
            {
                if (this.DebugState == null || !this.DebugState.IsDebuggerAttached)
                {
                    return string.Empty;
                }

                if (this.DebugState.IsSelected)
                {
                    return this.DebugState.SelectedByInterpreter.GetSelectedModuleDescription();
                }

                if (!DebugState.IsLinked)
                {
                    return Resources.DebugStateNotSelected;
                }

                return Resources.DebugStateLinkedTooltip;
            }
        }

        /// <summary>
        /// The getter prefers the pending name. The setter first clears it, and setting the current
        /// file name returns without a rename or notification. Example: for "a.txt", setting
        /// "b.txt" sets the pending name to "b.txt" and calls RenameFile. If that returns true,
        /// "b.txt" stays shown until OnFileRenamed clears it and File.Name takes over.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return previewDisplayName ?? File.Name;
            }

            set
            {
                previewDisplayName = null;
                if (value == File.Name)
                {
                    return;
                }

                ApplyRenaming(value);
                FirePropertyChanged(() => DisplayName);
            }
        }

        public override bool ExpandOnDoubleClick
        {
            get
            {
                return false;
            }
        }

        public IFile File
        {
            get
            {
                return file;
            }
        }

        /// <summary>
        /// Reads false while a debugger is attached and otherwise follows File.Exists. Setting it
        /// always throws, so the base class's stored value is never used here.
        /// </summary>
        public override bool IsEditable
        {
            get
            {
                if (this.DebugState != null && this.DebugState.IsDebuggerAttached)
                {
                    return false;
                }

                return File.Exists;
            }

            set
            {
                throw new InvalidOperationException();
            }
        }

        public IMessageBox MessageBox { get; private set; }

        public override object NodeObject
        {
            get
            {
                return File;
            }
        }

        /// <summary>
        /// Returns a new FileInfo for the full path on each read instead of the IFile that
        /// NodeObject returns.
        /// </summary>
        public override object SelectionObject
        {
            get
            {
                return new FileInfo(File.FullPath);
            }
        }

        /// <summary>
        /// Computed on every read from the modification tree. Any exception is logged and null is
        /// returned, as it also is after Dispose.
        /// </summary>
        public override object ToolTip
        {
            get
            {
                try
                {
                    if (modificationTree != null)
                    {
                        return ((FileModification)modificationTree.GetModification(File)).GetModificationDescription();
                    }
                }
                catch (Exception ex)
                {
                    TraceLogger.Error(ex.ToString());
                }

                return null;
            }
        }

        internal INodeRenameManager RenameManager { get; private set; }

        public override bool CanCopy()
        {
            return File != null && File.Exists;
        }

        public override bool CanCut()
        {
            return true;
        }

        /// <summary>
        /// Deletion follows IsEditable, so it is blocked while a debugger is attached or the file
        /// is missing.
        /// </summary>
        public override bool CanDelete()
        {
            return IsEditable;
        }

        /// <summary>
        /// Paste is allowed only when the direct parent is an ExistingDirectoryViewModel that
        /// allows it; Paste forwards to that same parent.
        /// </summary>
        public override bool CanPaste()
        {
            var parent = this.Parent as ExistingDirectoryViewModel;
            return parent != null && parent.CanPaste();
        }

        /// <summary>
        /// Adds the full path only if it is not already in the drop list. Copying several nodes
        /// into one DataObject therefore builds one combined list without duplicates.
        /// </summary>
        public override void Copy(DataObject dataObject)
        {
            var collection = dataObject.GetFileDropList();
            if (!collection.Contains(File.FullPath))
            {
                collection.Add(File.FullPath);
                dataObject.SetFileDropList(collection);
            }
        }

        /// <summary>
        /// Cut puts the same data on the clipboard object as Copy and does not set IsCut.
        /// </summary>
        public override void Cut(DataObject dataObject)
        {
            Copy(dataObject);
        }

        public override void Delete()
        {
            File.Delete();
        }

        public override object GetExecutionObject()
        {
            return new FileInfo(File.FullPath);
        }

        /// <summary>
        /// Sends the full path to the recycle bin with the silent and no-confirmation flags set.
        /// </summary>
        public override void MoveToRecycleBin()
        {
            RecycleBin.Delete(File.FullPath, DeleteOperationFlags.Silent | DeleteOperationFlags.NoConfirmation | DeleteOperationFlags.FileTooBigWarning);
        }

        public override void Paste()
        {
            var directoryViewModel = this.Parent as ExistingDirectoryViewModel;
            if (directoryViewModel != null)
            {
                directoryViewModel.Paste();
            }
        }

        public override void RefreshState()
        {
            UpdateState();
        }

        /// <summary>
        /// newName is not used. The shown name comes from previewDisplayName or File.Name, so this
        /// raises the DisplayName change and recomputes the state.
        /// </summary>
        public void Rename(string newName)
        {
            FirePropertyChanged(() => DisplayName);
            UpdateState();
        }

        /// <summary>
        /// Unhooks the previous modification's events before querying again, so handlers do not
        /// pile up and a replaced modification object stops notifying this node. A Changed entry
        /// with an invalid checksum becomes Unknown, combined with Renamed or Moved when present;
        /// Renamed is checked first. Any other entry casts its Type straight to NodeState, so the
        /// flag values of the two enums must match. Example: Changed plus Renamed with an invalid
        /// checksum gives Renamed | Unknown.
        /// </summary>
        internal void UpdateState()
        {
            if (modificationTree == null)
            {
                return;
            }

            try
            {
                DetachFileModificationEvents();

                var fileModification = (FileModification)modificationTree.GetModification(File);
                if (fileModification.Type.Contains(ModificationType.Changed) && fileModification.IsCurrentChecksumInvalid)
                {
                    if (fileModification.Type.Contains(ModificationType.Renamed))
                    {
                        State = NodeState.Renamed | NodeState.Unknown;
                    }
                    else if (fileModification.Type.Contains(ModificationType.Moved))
                    {
                        State = NodeState.Moved | NodeState.Unknown;
                    }
                    else
                    {
                        State = NodeState.Unknown;
                    }
                }
                else
                {
                    State = (NodeState)fileModification.Type;
                }

                FirePropertyChanged(() => ToolTip);
                UpdateOutOfSync(fileModification);
                AttachFileModificationEvents(fileModification);
            }
            catch (Exception ex)
            {
                LogException(ex, file);
                State = NodeState.Unknown;
                Remarks = RemarksViewModels.StateError;
            }

            FirePropertyChanged(() => ToolTip);
        }

        /// <summary>
        /// Handlers are removed only when disposing, but the tree reference is cleared in both
        /// cases, so UpdateState and ToolTip become no-ops.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachEvents();
            }

            modificationTree = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Uses the repository path rather than the full file-system path used by Copy and
        /// SelectionObject.
        /// </summary>
        protected override string GetFilePath()
        {
            return File.RepositoryPath;
        }

        /// <summary>
        /// Only WatchOnlineChanges is handled. Turning it on recomputes the state, which also
        /// re-evaluates the out-of-sync remark. Turning it off clears Remarks, including an error
        /// remark.
        /// </summary>
        protected override void OnOptionsChanged(string changedOption)
        {
            switch (changedOption)
            {
                case "WatchOnlineChanges":
                    if (Options.WatchOnlineChanges)
                    {
                        UpdateState();
                    }
                    else
                    {
                        Remarks = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// The pending name is set before RenameFile, so it is shown during the call. It is cleared
        /// when RenameFile returns false or throws, and an exception's message is shown in an error
        /// box. The DisplayName setter raises its change notification in every case.
        /// </summary>
        private void ApplyRenaming(string name)
        {
            try
            {
                previewDisplayName = name;
                var validRename = RenameManager.RenameFile(File, name, false);
                if (!validRename)
                {
                    previewDisplayName = null;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, MessageType.Error);
                previewDisplayName = null;
            }
        }

        /// <summary>
        /// DebugState may be null when debugStates has none for this file; then only the three file
        /// events are subscribed.
        /// </summary>
        private void AttachEvents()
        {
            file.Deleted += OnFileDeleted;
            file.Renamed += OnFileRenamed;
            file.Changed += OnFileChanged;

            if (DebugState != null)
            {
                DebugState.PropertyChanged += OnDebugStateChanged;
            }
        }

        /// <summary>
        /// Stores the modification so DetachFileModificationEvents can unhook exactly this object
        /// later.
        /// </summary>
        private void AttachFileModificationEvents(FileModification modification)
        {
            attachedModification = modification;
            attachedModification.TypeChanged += OnModificationTypeChanged;
            attachedModification.OutOfSyncChanged += OnModificationOutOfSyncChanged;
        }

        private void DetachEvents()
        {
            DetachFileModificationEvents();

            file.Deleted -= OnFileDeleted;
            file.Renamed -= OnFileRenamed;
            file.Changed -= OnFileChanged;

            if (DebugState != null)
            {
                DebugState.PropertyChanged -= OnDebugStateChanged;
            }
        }

        /// <summary>
        /// The field is not cleared here, so after unhooking, UpdateOutOfSync() still reads the
        /// last attached modification.
        /// </summary>
        private void DetachFileModificationEvents()
        {
            if (attachedModification != null)
            {
                attachedModification.TypeChanged -= OnModificationTypeChanged;
                attachedModification.OutOfSyncChanged -= OnModificationOutOfSyncChanged;
            }
        }

        /// <summary>
        /// Finds the nearest RepositoryViewModel ancestor, asks it for the directory that holds
        /// this file's modification, and has that directory load the deleted modification. It
        /// returns quietly when disposed, when there is no repository ancestor or modification, or
        /// when the parent is not a DirectoryViewModel. It throws ArgumentException for a null
        /// tree, file or queried modification.
        /// </summary>
        private void EnsureDeletedFileIsLoaded()
        {
            if (Disposed)
            {
                return;
            }

            var repositoryViewModel = this.GetParent<RepositoryViewModel>();
            if (repositoryViewModel == null)
            {
                return;
            }

            if (modificationTree == null)
            {
                throw new ArgumentException("modificationTree is null");
            }

            if (File == null)
            {
                throw new ArgumentException("File is null");
            }

            if (!modificationTree.HasModification(File))
            {
                return;
            }

            var modification = (FileModification)this.modificationTree.GetModification(File);
            if (modification == null)
            {
                throw new ArgumentException("Queried modification is null");
            }

            var parent = repositoryViewModel.GetParentForModification(modification) as DirectoryViewModel;
            if (parent == null)
            {
                return;
            }

            parent.EnsureDeletedModificationIsLoaded(modification);
        }

        /// <summary>
        /// When the tree also keeps an action buffer, its recent actions are appended to the error
        /// text so the log shows what led up to the failure.
        /// </summary>
        private void LogException(Exception exception, IRepositoryItem repoItem)
        {
            var actionBuffer = modificationTree as IModificationTreeActionBuffer;
            var contents = new StringBuilder();
            contents.AppendFormat("Error while updating view model of '{0}': {1}", repoItem.FullPath, exception);
            contents.AppendLine();
            if (actionBuffer != null)
            {
                contents.AppendLine("Following actions were performed last:");
                contents.Append(actionBuffer.GetActionInformation());
            }

            DebugLogger.WriteError(contents.ToString(), 0);
        }

        /// <summary>
        /// Debug-state changes affect both IsEditable and DebugToolTip, so both are re-announced.
        /// </summary>
        private void OnDebugStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FirePropertyChanged(() => IsEditable);
            FirePropertyChanged(() => DebugToolTip);
        }

        private void OnFileChanged(object sender, FileChangedEventArgs e)
        {
            UpdateState();
        }

        private void OnFileDeleted(object sender, FileChangedEventArgs e)
        {
            UpdateDelete();
        }

        /// <summary>
        /// The sender is cast to RepositoryItem, and the new name is taken from its FullPath. The
        /// pending name is cleared first, so DisplayName then shows the real file name. Rename runs
        /// directly on the dispatcher's thread or through Invoke, but UpdatePosition always goes
        /// through Invoke.
        /// </summary>
        private void OnFileRenamed(object sender, FileRenamedEventArgs e)
        {
            previewDisplayName = null;

            var newFileName = Path.GetFileName(((RepositoryItem)sender).FullPath);

            if (Dispatcher.CheckAccess())
            {
                Rename(newFileName);
            }
            else
            {
                Dispatcher.Invoke(new Action(() => Rename(newFileName)));
            }

            Dispatcher.Invoke(new Action(UpdatePosition));
        }

        private void OnModificationOutOfSyncChanged(object sender, EventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                UpdateOutOfSync();
            }
            else
            {
                Dispatcher.Invoke(new Action(UpdateOutOfSync));
            }
        }

        /// <summary>
        /// Only the exact value Deleted takes the removal path; every other new type recomputes the
        /// state.
        /// </summary>
        private void OnModificationTypeChanged(object sender, ModificationTypeChangedEventArgs e)
        {
            if (e.NewValue == ModificationType.Deleted)
            {
                UpdateDelete();
                return;
            }

            UpdateState();
        }

        /// <summary>
        /// Runs the delete handling directly when CheckAccess succeeds, otherwise through
        /// Dispatcher.Invoke.
        /// </summary>
        private void UpdateDelete()
        {
            if (Dispatcher.CheckAccess())
            {
                UpdateDeleteSynchronized();
            }
            else
            {
                Dispatcher.Invoke(new Action(UpdateDeleteSynchronized));
            }
        }

        /// <summary>
        /// A node whose State is exactly Added, or that has the Moved flag, is removed at once.
        /// Example: Moved | Unknown gives (State &amp; Moved) == Moved and is removed directly. Any
        /// other node first has its deleted modification loaded in the directory that holds it, and
        /// then this node is removed.
        /// </summary>
        private void UpdateDeleteSynchronized()
        {
            if (State == NodeState.Added || ((State & NodeState.Moved) == NodeState.Moved))
            {
                Remove();
                return;
            }

            EnsureDeletedFileIsLoaded();
            Remove();
        }

        private void UpdateOutOfSync()
        {
            UpdateOutOfSync(attachedModification);
        }

        /// <summary>
        /// Shows the out-of-sync remark only when watching is on, the modification is non-null and
        /// out of sync, and no debugger is attached. Every other case clears Remarks, including a
        /// state-error remark.
        /// </summary>
        private void UpdateOutOfSync(FileModification modification)
        {
            if (Options.WatchOnlineChanges && modification != null && modification.OutOfSync)
            {
                if (DebugState == null || !DebugState.IsDebuggerAttached)
                {
                    Remarks = RemarksViewModels.OutOfSync;
                }
                else
                {
                    Remarks = null;
                }
            }
            else
            {
                Remarks = null;
            }
        }

        /// <summary>
        /// The new index is computed against the siblings without this node. The move happens only
        /// when the node is among Children and its position changes. An out-of-range move is logged
        /// with both indices and the child count instead of being thrown.
        /// </summary>
        private void UpdatePosition()
        {
            var directoryViewModel = this.Parent as DirectoryViewModel;
            if (directoryViewModel == null)
            {
                return;
            }

            var oldIndex = directoryViewModel.Children.IndexOf(this);
            var newIndex = directoryViewModel.NodeComparer.GetPosition(this, new List<NodeViewModel>(directoryViewModel.Children.Where(c => c != this)));
            if (oldIndex > -1 && oldIndex != newIndex)
            {
                try
                {
                    directoryViewModel.Children.Move(oldIndex, newIndex);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    TraceLogger.Error(string.Format("OldIndex = {0}, NewIndex = {1}, Children.Count = {2}", oldIndex, newIndex, directoryViewModel.Children.Count));
                    TraceLogger.Error(ex.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Base of all tree nodes. Its setters skip equal values so a change is announced only on a
    /// real change, and it holds options shared by every node.
    /// </summary>
    public abstract class NodeViewModel : NotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// One instance for all nodes, filled once from settings by the static constructor.
        /// </summary>
        private static readonly NodeOptions NodeOptions;

        /// <summary>
        /// Cached on first use of NoExtension and shared by all nodes.
        /// </summary>
        private static BitmapImage noExtension;

        private bool allowDrop;

        private string displayName;

        private bool isCut;

        private bool isEditable;

        private bool isEditing;

        private bool isEnabled = true;

        private bool isVisible = true;

        private IOutputWindow logger;

        private object remarks;

        private NodeState state;

        /// <summary>
        /// Settings are reloaded before being read, so the options start from the stored values.
        /// </summary>
        static NodeViewModel()
        {
            Settings.Default.Reload();
            NodeOptions = new NodeOptions
            {
                ShowDeletedNodes = Settings.Default.ShowDeletedNodes,
                WatchOnlineChanges = Settings.Default.WatchOnlineChanges
            };
        }

        /// <summary>
        /// Every node subscribes to the shared static Options, which then keeps a reference to it
        /// until Dispose(true) unsubscribes.
        /// </summary>
        protected NodeViewModel(ParentNodeViewModel parent, IDispatcher dispatcher)
        {
            Parent = parent;
            Dispatcher = dispatcher;
            Options.Changed += OnOptionsChangedHandler;
        }

        public event EventHandler Removed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public abstract object NodeObject { get; }

        public virtual bool AllowDrop
        {
            get
            {
                return allowDrop;
            }

            set
            {
                if (value == allowDrop)
                {
                    return;
                }

                allowDrop = value;
                FirePropertyChanged(() => AllowDrop);
            }
        }

        public IDispatcher Dispatcher { get; private set; }

        public virtual string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                if (value == displayName)
                {
                    return;
                }

                displayName = value;
                FirePropertyChanged(() => DisplayName);
            }
        }

        public INodeFactory Factory { get; internal set; }

        /// <summary>
        /// Lookup order: a null name gives no icon; no extension gives the shared NoExtension
        /// image; then IconManager if set; then an embedded resource icon; then the system icon for
        /// the extension. Example: "Report.PDF" looks up extension ".PDF".
        /// </summary>
        public virtual ImageSource Icon
        {
            get
            {
                if (this.DisplayName == null)
                {
                    return null;
                }

                var extension = Path.GetExtension(this.DisplayName);

                if (string.IsNullOrEmpty(extension))
                {
                    return NoExtension;
                }

                if (this.IconManager != null)
                {
                    return this.IconManager.GetImageForExtension(extension);
                }

                var knownIcon = GetKnownIcon(extension);
                if (knownIcon != null)
                {
                    return knownIcon.ToBitmapSource();
                }

                return IconHandler.IconFromExtension(extension, IconSize.Small).ToBitmapSource();
            }
        }

        public IWorkOnlineIconManager IconManager { get; internal set; }

        public bool IsCut
        {
            get
            {
                return isCut;
            }

            set
            {
                if (value == isCut)
                {
                    return;
                }

                isCut = value;
                FirePropertyChanged(() => IsCut);
            }
        }

        public virtual bool IsEditable
        {
            get
            {
                return isEditable;
            }

            set
            {
                if (value == isEditable)
                {
                    return;
                }

                isEditable = value;
                FirePropertyChanged(() => IsEditable);
            }
        }

        public bool IsEditing
        {
            get
            {
                return isEditing;
            }

            set
            {
                if (value == isEditing)
                {
                    return;
                }

                isEditing = value;
                FirePropertyChanged(() => IsEditing);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                if (value == isEnabled)
                {
                    return;
                }

                isEnabled = value;
                FirePropertyChanged(() => IsEnabled);
            }
        }

        /// <summary>
        /// Always reads false, and the setter ignores the value; nodes that can expand must
        /// override it.
        /// </summary>
        public virtual bool IsExpanded
        {
            get
            {
                return false;
            }

            set
            {
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        public bool IsSelected { get; set; }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }

            set
            {
                if (value == isVisible)
                {
                    return;
                }

                isVisible = value;
                FirePropertyChanged(() => IsVisible);
            }
        }

        public NodeOptions Options
        {
            get
            {
                return NodeOptions;
            }
        }

        public ParentNodeViewModel Parent { get; private set; }

        /// <summary>
        /// Compared with object.Equals, so assigning an equal remark object raises nothing.
        /// </summary>
        public object Remarks
        {
            get
            {
                return remarks;
            }

            set
            {
                if (object.Equals(value, remarks))
                {
                    return;
                }

                remarks = value;
                FirePropertyChanged(() => Remarks);
            }
        }

        public virtual object SelectionObject
        {
            get
            {
                return NodeObject;
            }
        }

        public NodeState State
        {
            get
            {
                return state;
            }

            protected set
            {
                if (value == state)
                {
                    return;
                }

                state = value;
                FirePropertyChanged(() => State);
            }
        }

        public virtual object ToolTip { get; protected set; }

        /// <summary>
        /// Fetched lazily from OutputWindow under a fixed name unless replaced through the internal
        /// setter.
        /// </summary>
        public IOutputWindow TraceLogger
        {
            get
            {
                return logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));
            }

            internal set
            {
                logger = value;
            }
        }

        internal virtual string ModificationName
        {
            get
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// Loaded once from a pack URI in this assembly's resources and cached in a static field.
        /// </summary>
        protected static BitmapImage NoExtension
        {
            get
            {
                return noExtension ?? (noExtension = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/NoIcon.ico")));
            }
        }

        protected bool Disposed { get; private set; }

        public virtual bool CanCopy()
        {
            return false;
        }

        public virtual bool CanCut()
        {
            return false;
        }

        public virtual bool CanDelete()
        {
            return false;
        }

        public virtual bool CanPaste()
        {
            return false;
        }

        public virtual void Copy(DataObject dataObject)
        {
        }

        public virtual void Cut(DataObject dataObject)
        {
        }

        public virtual void Delete()
        {
        }

        public virtual void Execute(object executionObject)
        {
        }

        public virtual object GetExecutionObject()
        {
            return NodeObject;
        }

        /// <summary>
        /// Starts at Parent, not at this node, and returns the nearest ancestor of type T, or null
        /// when there is none.
        /// </summary>
        public T GetParent<T>()
            where T : NodeViewModel
        {
            var currentParent = this.Parent;
            while (currentParent != null)
            {
                var typedParent = currentParent as T;
                if (typedParent != null)
                {
                    return typedParent;
                }

                currentParent = currentParent.Parent;
            }

            return default(T);
        }

        public virtual bool IsResponsibleFor(object nodeObject)
        {
            return object.Equals(nodeObject, NodeObject);
        }

        public virtual void MoveToRecycleBin()
        {
        }

        public virtual void Paste()
        {
        }

        public virtual void RefreshState()
        {
            FirePropertyChanged(() => State);
        }

        /// <summary>
        /// Parent must be non-null. The removal runs directly when CheckAccess succeeds, otherwise
        /// through Dispatcher.Invoke.
        /// </summary>
        public virtual void Remove()
        {
            if (Dispatcher.CheckAccess())
            {
                Parent.Remove(this);
            }
            else
            {
                Dispatcher.Invoke(new Action<NodeViewModel>(Parent.Remove), this);
            }
        }

        /// <summary>
        /// Builds the chain of display names from the root down to this node, joined with the
        /// directory separator. Example: root "Repo", folder "src", file "a.cs" gives
        /// "Repo\src\a.cs" on Windows.
        /// </summary>
        public override string ToString()
        {
            var elements = new List<string> { DisplayName };
            var currentParent = this.Parent;
            while (currentParent != null)
            {
                elements.Add(currentParent.DisplayName);
                currentParent = currentParent.Parent;
            }

            elements.Reverse();
            return string.Join(Path.DirectorySeparatorChar.ToString(), elements);
        }

        public virtual void Update(object nodeObject)
        {
        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot cause a null call.
        /// </summary>
        protected internal void RaiseRemoved()
        {
            var handler = Removed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Disposed is set, and the options handler removed, only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Options.Changed -= OnOptionsChangedHandler;
                this.Disposed = true;
            }
        }

        protected virtual void OnOptionsChanged(string changedOption)
        {
        }

        /// <summary>
        /// Strips one leading dot, then appends the first character in upper case and the rest in
        /// lower case to "DefaultIcon". Example: ".PDF" gives "DefaultIconPdf". It returns null
        /// when no such resource exists or the resource is not an Icon.
        /// </summary>
        private static Icon GetKnownIcon(string extension)
        {
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }

            var iconName = new StringBuilder("DefaultIcon");
            for (var i = 0; i < extension.Length; ++i)
            {
                if (i == 0)
                {
                    iconName.Append(char.ToUpper(extension[i]));
                    continue;
                }

                iconName.Append(char.ToLower(extension[i]));
            }

            return Resource.ResourceManager.GetObject(iconName.ToString()) as Icon;
        }

        /// <summary>
        /// Any option change writes both settings and saves them, then passes the property name to
        /// OnOptionsChanged. Since every live node subscribes, the save runs once per node.
        /// </summary>
        private void OnOptionsChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            Settings.Default.ShowDeletedNodes = Options.ShowDeletedNodes;
            Settings.Default.WatchOnlineChanges = Options.WatchOnlineChanges;
            Settings.Default.Save();
            OnOptionsChanged(e.PropertyName);
        }
    }
}
