/*
 * Represents one module as a tree node built from a pair of repository files, a .src and a .dat
 * file whose paths differ only by extension. The constructor derives both paths from whichever
 * file it gets, and Initialize then resolves the files, their modifications from the modification
 * tree and a debug state, subscribes to their events and calls Update to recompute the node state.
 * File renames and deletions, modification type changes and debug state changes lead back into
 * Update, a parent refresh or property notifications. When neither file exists, the parent is
 * refreshed later through the dispatcher. Subscriptions are replaced on each Initialize and
 * removed on Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Debugging;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Repository;
using BelneVel.WorkOnline.Properties;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    /// <summary>
    /// ViewModel for an existing module. The original module might be altered by changed files in the repository.
    /// </summary>
    public class ExistingModuleViewModel : ParentNodeViewModel, IModificationHolder
    {
        #region Members

        /// <summary>
        /// Name requested through DisplayName; it stays set after the rename manager reports
        /// success and is cleared on failure or exception. While null, the name comes from the
        /// node's file.
        /// </summary>
        private string _previewDisplayName;

        #endregion

        #region Constructor

        /// <summary>
        /// The source file takes precedence: if both files are given, datFile is ignored. The other
        /// path is derived by extension, so "Dir/Mod.src" gives "Dir/Mod.dat". The repository is
        /// taken from the file used. If both files are null, an ArgumentException is thrown.
        /// </summary>
        public ExistingModuleViewModel(ParentNodeViewModel parent, IFile sourceFile, IFile datFile, IDispatcher dispatcher, IModificationTree modificationTree, IMessageBox messageBox, INodeRenameManager renameManager, ITreeManager treeManager)
            : base(parent, treeManager, dispatcher, true)
        {
            MessageBox = messageBox;
            RenameManager = renameManager;
            ModificationTree = modificationTree;

            if (sourceFile != null)
            {
                Repository = sourceFile.Repository;
                CurrentSourceRepositoryPath = sourceFile.RepositoryPath;
                CurrentDatRepositoryPath = Path.ChangeExtension(CurrentSourceRepositoryPath, ".dat");
            }
            else if (datFile != null)
            {
                Repository = datFile.Repository;
                CurrentDatRepositoryPath = datFile.RepositoryPath;
                CurrentSourceRepositoryPath = Path.ChangeExtension(CurrentDatRepositoryPath, ".src");
            }
            else throw new ArgumentException("sourceFile and datFile are null!");

            // Must run after Repository and both paths are set, because Initialize resolves the
            // files from them.
            Initialize();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Yields zero, one or two items, with the source modification before the dat modification.
        /// </summary>
        public IEnumerable<Modification> GetModifications()
        {
            if (OriginalSourceModification != null) yield return OriginalSourceModification;
            if (OriginalDatModification != null) yield return OriginalDatModification;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Path this node stands for; it is set only in the constructor. Initialize and Update
        /// resolve SourceFile from it, and IsResponsibleFor matches against it.
        /// </summary>
        public string CurrentSourceRepositoryPath { get; private set; }

        public string CurrentDatRepositoryPath { get; private set; }

        /// <summary>
        /// Original .src file which is maintained by the TreeManager.
        /// </summary>
        public IFile SourceFile { get; private set; }

        /// <summary>
        /// Original .dat file which is maintained by the TreeManager.
        /// </summary>
        public IFile DatFile { get; private set; }

        /// <summary>
        /// Original .src file modification which is maintained by the ModificationManager.
        /// </summary>
        public Modification OriginalSourceModification { get; private set; }

        /// <summary>
        /// Original .dat file modification which is maintained by the ModificationManager.
        /// </summary>
        public Modification OriginalDatModification { get; private set; }

        /// <summary>
        /// DebugState instance for the module.
        /// </summary>
        public DebugState DebugState { get; private set; }

        public NodeState? SourceState
        {
            get
            {
                if (OriginalSourceModification == null) return null;
                // The modification type is cast directly to NodeState; Update later combines the
                // two states with a bitwise OR.
                return (NodeState)OriginalSourceModification.Type;
            }
        }

        public NodeState? DatState
        {
            get
            {
                if (OriginalDatModification == null) return null;
                return (NodeState)OriginalDatModification.Type;
            }
        }

        public IEnumerable<IFile> CurrentFiles
        {
            get
            {
                // A file is yielded only if it exists and its repository path still equals the
                // current path, compared case-insensitively with the current culture. A file whose
                // path no longer matches is left out.
                if (SourceFile.Exists && SourceFile.RepositoryPath.Equals(CurrentSourceRepositoryPath, StringComparison.CurrentCultureIgnoreCase)) yield return SourceFile;
                if (DatFile.Exists && DatFile.RepositoryPath.Equals(CurrentDatRepositoryPath, StringComparison.CurrentCultureIgnoreCase)) yield return DatFile;
            }
        }

        public string DebugToolTip
        {
            get
            {
                // With no debug state or no attached debugger, the tooltip is empty; otherwise a
                // selected module takes priority over the linked or not-selected texts.
                if (DebugState == null || !DebugState.IsDebuggerAttached) return string.Empty;

                if (DebugState.IsSelected)
                    return DebugState.SelectedByInterpreter.GetSelectedModuleDescription();

                if (!DebugState.IsLinked)
                    return Resources.DebugStateNotSelected;

                return Resources.DebugStateLinkedTooltip;
            }
        }

        #endregion

        #region NodeViewModel Overrides

        public override string DisplayName
        {
            // Drops the extension of the node object's file name, so "Mod.src" shows as "Mod".
            get { return _previewDisplayName ?? Path.GetFileNameWithoutExtension(((IFile)NodeObject).Name); }
            set
            {
                // Setting the current name only clears the preview; no rename is attempted and no
                // notification is raised.
                _previewDisplayName = null;
                if (value == Path.GetFileNameWithoutExtension(((IFile)NodeObject).Name)) return;
                ApplyRenaming(value);
                FirePropertyChanged(() => DisplayName);
            }
        }

        public override bool IsEditable
        {
            get
            {
                // Editing is blocked while a debugger is attached; otherwise the node is editable
                // as long as either file exists.
                if (DebugState!=null && DebugState.IsDebuggerAttached) return false;
                if (SourceFile != null && SourceFile.Exists) return true;
                if (DatFile != null && DatFile.Exists) return true;
                return false;
            }
            // Editability is derived only, so any assignment throws.
            set { throw new InvalidOperationException(); }
        }

        public override object NodeObject
        {
            // Prefers the first current file, source before dat, and falls back to SourceFile when
            // neither matches.
            get { return CurrentFiles.FirstOrDefault() ?? SourceFile; }
        }

        public override object SelectionObject
        {
            get
            {
                if (SourceFile != null && SourceFile.Exists) return new FileInfo(SourceFile.FullPath);
                if (DatFile != null && DatFile.Exists) return new FileInfo(DatFile.FullPath);
                return null;
            }
        }

        public override object ToolTip
        {
            get
            {
                // Joins the descriptions of both modifications with a line break; only
                // FileModification instances contribute. Any exception is logged and null is
                // returned instead of text.
                try
                {
                    var builder = new System.Text.StringBuilder();
                    var sourceModification = OriginalSourceModification as FileModification;
                    if (sourceModification != null)
                        builder.Append(sourceModification.GetModificationDescription());

                    var datModification = OriginalDatModification as FileModification;
                    if (datModification != null)
                    {
                        if (builder.Length > 0) builder.AppendLine();
                        builder.Append(datModification.GetModificationDescription());
                    }

                    return builder.ToString();
                }
                catch (Exception exception)
                {
                    TraceLogger.Error(exception.ToString());
                }

                return null;
            }
        }

        internal IModificationTree ModificationTree { get; private set; }

        internal INodeRenameManager RenameManager { get; private set; }

        internal IMessageBox MessageBox { get; private set; }

        internal IFileRepository Repository { get; private set; }

        public override bool CanCopy()
        {
            return true;
        }

        public override bool CanCut()
        {
            return true;
        }
        
        public override bool CanDelete()
        {
            if (SourceFile != null && SourceFile.Exists) return true;
            if (DatFile != null && DatFile.Exists) return true;
            return false;
        }

        public override bool CanPaste()
        {
            // Pasting depends entirely on the parent; only an ExistingDirectoryViewModel parent
            // can allow it.
            var parent = Parent as ExistingDirectoryViewModel;
            return parent != null && parent.CanPaste();
        }

        public override void Copy(DataObject dataObject)
        {
            // Adds to whatever drop list the data object already holds and skips paths already
            // present, so several nodes can fill the same data object without duplicates.
            var collection = dataObject.GetFileDropList();
            if (SourceFile != null && SourceFile.Exists && !collection.Contains(SourceFile.FullPath))
                collection.Add(SourceFile.FullPath);
            if (DatFile != null && DatFile.Exists && !collection.Contains(DatFile.FullPath))
                collection.Add(DatFile.FullPath);
            dataObject.SetFileDropList(collection);
        }

        public override void Cut(DataObject dataObject)
        {
            // Cut places exactly the same file list as Copy.
            Copy(dataObject);
        }

        public override void Delete()
        {
            // Unlike the other members, this does not check for null; it relies on Initialize
            // having resolved both files.
            if (SourceFile.Exists) SourceFile.Delete();
            if (DatFile.Exists) DatFile.Delete();
        }
        
        public override object GetExecutionObject()
        {
            if (SourceFile != null && SourceFile.Exists) return new FileInfo(SourceFile.FullPath);
            if (DatFile != null && DatFile.Exists) return new FileInfo(DatFile.FullPath);
            return null;
        }

        public override void MoveToRecycleBin()
        {
            // These are Windows shell file-operation flags: no confirmation prompts and no
            // progress UI, with a warning if the file would be deleted permanently instead of
            // recycled. Each existing file is handled separately.
            if (SourceFile != null && SourceFile.Exists) RecycleBin.Delete(SourceFile.FullPath, DeleteOperationFlags.FOF_WANTNUKEWARNING | DeleteOperationFlags.FOF_NOCONFIRMATION | DeleteOperationFlags.FOF_SILENT);
            if (DatFile != null && DatFile.Exists) RecycleBin.Delete(DatFile.FullPath, DeleteOperationFlags.FOF_WANTNUKEWARNING | DeleteOperationFlags.FOF_NOCONFIRMATION | DeleteOperationFlags.FOF_SILENT);
        }
        
        public override void Paste()
        {
            var parent = Parent as ExistingDirectoryViewModel;
            if (parent == null || !parent.CanPaste()) return;
        }

        /// <summary>
        /// An IFile is matched by its repository path and a Modification by its CurrentPath. Either
        /// may equal the source or the dat path, compared with the invariant culture and ignoring
        /// case.
        /// </summary>
        public override bool IsResponsibleFor(object nodeObject)
        {
            var file = nodeObject as IFile;
            if (file != null)
            {
                return (CurrentSourceRepositoryPath.Equals(file.RepositoryPath, StringComparison.InvariantCultureIgnoreCase) ||
                        CurrentDatRepositoryPath.Equals(file.RepositoryPath, StringComparison.InvariantCultureIgnoreCase));
            }

            var modification = nodeObject as Modification;
            return (modification != null && 
                    (CurrentSourceRepositoryPath.Equals(modification.CurrentPath, StringComparison.InvariantCultureIgnoreCase) || 
                    CurrentDatRepositoryPath.Equals(modification.CurrentPath, StringComparison.InvariantCultureIgnoreCase)));
        }

        public override void Update(object nodeObject)
        {
            // Every update re-runs the full Initialize, and the passed object is ignored.
            Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on managed disposal, before the base class disposes.
            if (disposing)
                DetachEvents();

            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        private void Initialize()
        {
            // Must run before the files and modifications are replaced, because it unsubscribes
            // from the old instances; otherwise they would keep calling this node.
            DetachEvents();
            OriginalSourceModification = null;
            OriginalDatModification = null;
            SourceFile = Repository.GetFile(CurrentSourceRepositoryPath);
            bool sourceExists = SourceFile.Exists;
            DatFile = Repository.GetFile(CurrentDatRepositoryPath);
            bool datExists = DatFile.Exists;

            // When both files exist, each modification is looked up for its own file. When only
            // one exists, the other modification is searched under the original path of the
            // existing one with the extension swapped, so an OriginalPath of "Old/Mod.src" leads
            // to "Old/Mod.dat".
            if (sourceExists && datExists)
            {
                // The debug state comes from the source file whenever it exists, and from the dat
                // file only when the source is missing.
                SetDebugState(SourceFile);
                OriginalSourceModification = ModificationTree.GetModification(SourceFile, false);
                OriginalDatModification = ModificationTree.GetModification(DatFile, false);
            }
            else if (sourceExists)
            {
                SetDebugState(SourceFile);
                OriginalSourceModification = ModificationTree.GetModification(SourceFile, false);
                if (OriginalSourceModification != null)
                    OriginalDatModification = ModificationTree.FindModification(Path.ChangeExtension(OriginalSourceModification.OriginalPath, ".dat"));
            }
            else if (datExists)
            {
                SetDebugState(DatFile);
                OriginalDatModification = ModificationTree.GetModification(DatFile, false);
                if (OriginalDatModification != null)
                    OriginalSourceModification = ModificationTree.FindModification(Path.ChangeExtension(OriginalDatModification.OriginalPath, ".src"));
            }

            AttachEvents();
            // Update fetches the files again and raises the state notifications after the handlers
            // are attached.
            Update();
        }

        private void Update()
        {
            // Files are fetched again so that the Exists checks below reflect the repository as it
            // is now.
            SourceFile = Repository.GetFile(CurrentSourceRepositoryPath);
            DatFile = Repository.GetFile(CurrentDatRepositoryPath);

            // This may schedule a parent refresh but does not stop the state update that follows.
            CheckForRemove();
            FirePropertyChanged(() => SourceState);
            FirePropertyChanged(() => DatState);
            FirePropertyChanged(() => ToolTip);

            // With one modification, its state is used; with both, their states are ORed together.
            // With neither, State keeps its previous value.
            if (SourceState == null && DatState != null) State = DatState.GetValueOrDefault();
            else if (SourceState != null && DatState == null) State = SourceState.GetValueOrDefault();
            else if (SourceState != null && DatState != null) State = SourceState.GetValueOrDefault() | DatState.GetValueOrDefault();
        }

        #endregion

        #region Private Methods

        private void ApplyRenaming(string name)
        {
            try
            {
                // Set before the rename so that DisplayName already returns the new name while the
                // rename runs.
                _previewDisplayName = name;

                // apply to file independently from source and dat file, because only one of them could exist
                var file = GetFile();
                // The new file name keeps the extension of the file being renamed, so "Run" for
                // "Mod.src" becomes "Run.src". A false result drops the preview.
                if (!RenameManager.RenameFile(file, name + Path.GetExtension(file.Name), true))
                    _previewDisplayName = null;
            }
            catch (Exception exception)
            {
                // Failures are shown as a critical message and the displayed name falls back to
                // the file name.
                MessageBox.Show(exception.Message, MessageType.Critical);
                _previewDisplayName = null;
            }
        }

        private void AttachEvents()
        {
            // File events are detached again in DetachEvents before each Initialize.
            SourceFile.Renamed += OnFileRenamed;
            SourceFile.Deleted += OnFileDeleted;
            DatFile.Renamed += OnFileRenamed;
            DatFile.Deleted += OnFileDeleted;

            // Modifications are optional, so their handlers are added only when Initialize found
            // one.
            if (OriginalSourceModification != null)
            {
                OriginalSourceModification.TypeChanged += OnModificationTypeChanged;
                OriginalSourceModification.Removed += OnModificationRemoved;
            }
            if (OriginalDatModification != null)
            {
                OriginalDatModification.TypeChanged += OnModificationTypeChanged;
                OriginalDatModification.Removed += OnModificationRemoved;
            }

            if (DebugState != null)
            {
                // SetDebugState has already subscribed during Initialize, so removing first keeps
                // exactly one subscription.
                DebugState.PropertyChanged -= OnDebugStateChanged;
                DebugState.PropertyChanged += OnDebugStateChanged;
            }
        }

        private void DetachEvents()
        {
            // Null checks are needed because the first Initialize, called from the constructor,
            // runs before any file or modification has been set.
            if (SourceFile != null)
            {
                SourceFile.Renamed -= OnFileRenamed;
                SourceFile.Deleted -= OnFileDeleted;
            }
            if (DatFile != null)
            {
                DatFile.Renamed -= OnFileRenamed;
                DatFile.Deleted -= OnFileDeleted;
            }
            if (OriginalSourceModification != null)
            {
                OriginalSourceModification.TypeChanged -= OnModificationTypeChanged;
                OriginalSourceModification.Removed -= OnModificationRemoved;
            }
            if (OriginalDatModification != null)
            {
                OriginalDatModification.TypeChanged -= OnModificationTypeChanged;
                OriginalDatModification.Removed -= OnModificationRemoved;
            }
            // Only the subscription is removed here; the DebugState reference itself is not
            // cleared.
            if (DebugState != null) DebugState.PropertyChanged -= OnDebugStateChanged;
        }

        private void OnModificationRemoved(object sender, EventArgs e)
        {
            // A removed modification only triggers the existence check; the node state is not
            // recomputed here.
            CheckForRemove();
        }

        private IFile GetFile()
        {
            // Prefers the existing source file, then the existing dat file, and otherwise falls
            // back to SourceFile.
            if (SourceFile != null && SourceFile.Exists) return SourceFile;
            if (DatFile != null && DatFile.Exists) return DatFile;
            return SourceFile; // you should never be here, but just in case...
        }

        private void OnDebugStateChanged(object sender, PropertyChangedEventArgs e)
        {
            // Debug state changes affect both whether the node is editable and its debug tooltip.
            FirePropertyChanged(() => IsEditable);
            FirePropertyChanged(() => DebugToolTip);
        }

        private void OnModificationTypeChanged(object sender, ModificationTypeChangedEventArgs e)
        {
            // ModificationType is tested with Contains, so a combined value that includes any one
            // of these four kinds is enough to refresh the parent instead of updating locally.
            if (e.NewValue.Contains(ModificationType.Deleted) ||
                e.NewValue.Contains(ModificationType.Modified) ||
                e.NewValue.Contains(ModificationType.Moved) ||
                e.NewValue.Contains(ModificationType.TypeChanged))
            {
                // will be removed from this node - refresh parent
                Parent.Refresh();
                return;
            }

            if (e.OldValue.Contains(ModificationType.Deleted) ||
                e.OldValue.Contains(ModificationType.Modified) ||
                e.OldValue.Contains(ModificationType.Moved) ||
                e.OldValue.Contains(ModificationType.TypeChanged))
            {
                // as sibling was removed from another node this node needs an
                // update because this node may miss some modification
                Parent.Refresh();
                return;
            }

            Update();
        }

        private void OnFileDeleted(object sender, FileChangedEventArgs e)
        {
            // A deleted or renamed file changes existence and paths, so Update re-resolves both
            // files and re-checks whether the node should go away.
            Update();
        }

        private void OnFileRenamed(object sender, FileRenamedEventArgs e)
        {
            Update();
        }

        private void SetDebugState(IFile file)
        {
            // The service is taken from the file's own repository; without it, the method returns
            // early and DebugState is not reassigned.
            var service = file.Repository.GetService(typeof(IDebugStates)) as IDebugStates;
            if (service == null) return;

            DebugState = service.GetDebugState(file);
            if (DebugState != null)
            DebugState.PropertyChanged += OnDebugStateChanged;
        }

        private void CheckForRemove()
        {
            // The node is only dropped when neither file exists. BeginInvoke makes the parent
            // refresh run later on the dispatcher, not inside the event handler or Initialize call
            // that is still running.
            if (SourceFile.Exists || DatFile.Exists) return;
            Dispatcher.BeginInvoke(new Action(() => Parent.Refresh()));
        }

        #endregion
    }
}
