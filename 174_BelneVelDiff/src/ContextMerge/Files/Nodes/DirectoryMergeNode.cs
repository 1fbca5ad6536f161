/*
 * Models one directory in a merge between a target tree and a source tree. It keeps file and
 * subdirectory nodes in an observable child list and derives its merge action, selection state,
 * description text and child statistics from them. Selection moves both ways: setting
 * SourceSelected pushes the value down to changed children, the node then adopts their common
 * state, and it asks its parent to re-derive its own. Derived values sit in Lazy instances that
 * are replaced and announced through PropertyChanged whenever the action or selection changes. The
 * root owns a temp folder, which Dispose deletes after disposing the whole child tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;

using JetBrains.Annotations;
using BelneVel.Diff.ContextMerge.Files.IO;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Diff.Properties;

using System.Text;

namespace BelneVel.Diff.ContextMerge.Files.Nodes
{
    /// <summary>
    /// Diese Klasse repräsentiert einen Mergeknoten, der ein Verzeichnis auf dem Dateisystem darstellt.
    /// Konzeptionell wird dabei davon ausgegangen, dass der Datei-Merge rekursiv von oben nach unten ausgeführt wird.
    /// Der Mergedialog zeigt dann die Threepaneansicht für genau das ausgewählte Zielverzeichnis an.
    /// </summary>
    [PublicAPI]
    public sealed class DirectoryMergeNode : IFilesMergeNode, IDisposable
    {
        /// <summary>
        /// Set at the end of Dispose, so any later call, including the one from the finalizer,
        /// returns immediately.
        /// </summary>
        private bool disposed;

        private bool isExpanded;

        private bool isSelected;

        private bool isVisible;

        /// <summary>
        /// A Lazy cannot be reset, so UpdateIsSelectionEnabled replaces it; the value it caches
        /// depends on MergeAction and on Statistic.
        /// </summary>
        private Lazy<bool> lazyIsSelectionEnabled;

        /// <summary>
        /// Replaced by UpdateMergeDescription after every selection change, because the text
        /// depends on SourceSelected as well as on MergeAction.
        /// </summary>
        private Lazy<string> lazyMergeDescription;

        /// <summary>
        /// Replaced when the merge action changes; its value is built from this node's children and
        /// their own Statistic values.
        /// </summary>
        private Lazy<DirectoryChildrenStatistic> lazyStatistic;

        /// <summary>
        /// Null means the changed children disagree, so the directory is only partly selected; the
        /// constructor sets it to false.
        /// </summary>
        private bool? sourceSelected;

        /// <summary>
        /// Name is taken from the target directory and falls back to the source, so at least one of
        /// them must be given; MergeAction stays None until UpdateMergeAction runs.
        /// </summary>
        internal DirectoryMergeNode(DirectoryMergeNode parent, IDirectory targetDirectory, IDirectory sourceDirectory, object icon)
        {
            this.ParentDirectoryNode = parent;
            this.TargetDirectory = targetDirectory;
            this.SourceDirectory = sourceDirectory;
            this.Name = targetDirectory?.Name ?? sourceDirectory.Name;
            this.Icon = icon;
            this.MergeAction = MergeAction.None;
            this.ChildrenList = new ObservableCollection<IFilesMergeNode>();
            this.TempPath = parent == null ? Path.Combine(Path.GetTempPath(), "FilesMerge", DateTime.Now.ToString("yyMdHmsfff") + "-" + Thread.CurrentThread.ManagedThreadId) : Path.Combine(parent.TempPath, this.Name);
            // The statistic, flag and description are computed on first read rather than here,
            // since ChildrenList is still empty at this point.
            this.lazyIsSelectionEnabled = new Lazy<bool>(new Func<bool>(this.GetIsSelectionEnabled));
            this.lazyStatistic = new Lazy<DirectoryChildrenStatistic>(() => new DirectoryChildrenStatistic(this));
            this.lazyMergeDescription = new Lazy<string>(new Func<string>(this.GetMergeDescription));
            this.IsVisible = true;
            this.sourceSelected = new bool?(false);
        }

        /// <summary>
        /// Still calls Dispose(false), which disposes children and lets a root delete its temp
        /// folder.
        /// </summary>
        ~DirectoryMergeNode()
        {
            this.Dispose(false);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Follows parent links recursively until it reaches the node that has no parent.
        /// </summary>
        public DirectoryMergeNode RootDirectoryNode
        {
            get
            {
                if (!this.IsRoot)
                    return this.ParentDirectoryNode.RootDirectoryNode;
                return this;
            }
        }

        #region Overrides of Object

        public override string ToString()
        {
            return string.Format("{0}\\ ({1}) => Execute = {2}", this.Name, this.MergeAction, this.SourceSelected);
        }

        #endregion

        #region Implementation of IMergeNode

        public DirectoryMergeNode ParentDirectoryNode { get; }

        public IMergeNode Parent => this.ParentDirectoryNode;

        /// <summary>
        /// Directory nodes carry no merge status of their own.
        /// </summary>
        public MergeStatus MergeStatus => null;

        public string Name { get; }

        public object Icon { get; }

        public bool HasChildren => this.ChildrenList.Count > 0;

        public IReadOnlyCollection<IMergeNode> Children => this.ChildrenList;

        public MergeAction MergeAction { get; private set; }

        public string MergeDescription => this.lazyMergeDescription.Value;

        public bool IsSelectionEnabled => this.lazyIsSelectionEnabled.Value;

        /// <summary>
        /// An outside assignment cascades into changed children and then makes the parent re-derive
        /// its state.
        /// </summary>
        public bool? SourceSelected
        {
            get { return this.sourceSelected; }
            set { this.SetSourceSelectedInternal(value, true, true); }
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public bool IsVisible
        {
            get { return this.isVisible; }
            set
            {
                if (value == this.isVisible)
                    return;
                this.isVisible = value;
                this.OnPropertyChanged(nameof(this.IsVisible));
            }
        }

        #endregion

        #region IFilesMergeNodeImplementation

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (value == this.isSelected)
                    return;
                this.isSelected = value;
                this.OnPropertyChanged(nameof(this.IsSelected));
            }
        }

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                if (value == this.isExpanded)
                    return;
                this.isExpanded = value;
                this.OnPropertyChanged(nameof(this.IsExpanded));
            }
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Implementation of IDirectoryMergeNode

        /// <summary>
        /// Depth-first pre-order: each child comes before its own descendants, so a directory a
        /// holding a file x, followed by a file b, yields a, x, b.
        /// </summary>
        public IEnumerable<IFilesMergeNode> Descendants
        {
            get
            {
                if (this.Children == null)
                    yield break;
                foreach (var filesMergeNode in this.Children.OfType<IFilesMergeNode>())
                {
                    yield return filesMergeNode;
                    if (!(filesMergeNode is DirectoryMergeNode directory))
                        continue;
                    foreach (var descendant in directory.Descendants)
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// Alle Unterknoten, die eine Datei repräsentieren.
        /// </summary>
        /// <value>The files.</value>
        public IEnumerable<FileMergeNode> Files => this.ChildrenList.OfType<FileMergeNode>();

        public bool IsRoot => this.Parent == null;

        public IDirectory SourceDirectory { get; }

        public DirectoryChildrenStatistic Statistic => this.lazyStatistic.Value;

        /// <summary>
        /// Alle Unterknoten, die ein Verzeichnis repräsentieren.
        /// </summary>
        /// <value>The sub directories.</value>
        public IEnumerable<DirectoryMergeNode> SubDirectories => this.ChildrenList.OfType<DirectoryMergeNode>();

        public IDirectory TargetDirectory { get; private set; }

        public string TempPath { get; }

        #endregion

        #region Properties

        internal ObservableCollection<IFilesMergeNode> ChildrenList { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Splits on both slash kinds and drops empty parts, then descends one case-insensitive
        /// directory name per part. A missing part makes the node null, and the ?. keeps it null to
        /// the end. An empty path or a lone slash returns this node.
        /// </summary>
        public DirectoryMergeNode GetDirectory(string nameOrPath)
        {
            var list = nameOrPath.Split(new char[2] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            var directoryMergeNode = this;
            foreach (var dir in list)
            {
                directoryMergeNode =
                    directoryMergeNode?.ChildrenList.OfType<DirectoryMergeNode>()
                        .FirstOrDefault(f => f.Name.Equals(dir, StringComparison.OrdinalIgnoreCase));
            }
            return directoryMergeNode;
        }

        /// <summary>
        /// Every segment except the last must be a directory, and the last one is matched against
        /// files only. For example, "a/b.txt" enters a and looks for the file b.txt. An empty path
        /// has no last segment, so Last() throws.
        /// </summary>
        public FileMergeNode GetFile(string nameOrPath)
        {
            var array = nameOrPath.Split(new char[2] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            DirectoryMergeNode directoryMergeNode = this;
            for (var i = 0; i < array.Length - 1; i++)
            {
                directoryMergeNode =
                    directoryMergeNode?.ChildrenList.OfType<DirectoryMergeNode>()
                        .FirstOrDefault(f => f.Name.Equals(array[i], StringComparison.OrdinalIgnoreCase));
            }
            if (directoryMergeNode == null)
            {
                return null;
            }
            return
                directoryMergeNode.ChildrenList.OfType<FileMergeNode>()
                    .FirstOrDefault(f => f.Name.Equals(array.Last(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A null value is stored as it is and children are left alone. A concrete value with
        /// setChildren goes down to every changed child: files only when their selection is
        /// enabled, subdirectories recursively but with updateParent false, so they do not call
        /// back into this node during the loop.
        /// </summary>
        internal void SetSourceSelectedInternal(bool? value, bool setChildren, bool updateParent)
        {
            if (value.HasValue && setChildren)

            {
                foreach (var filesMergeNode in this.Files)
                {
                    if (filesMergeNode.MergeAction == MergeAction.None)
                        continue;
                    if (filesMergeNode.IsSelectionEnabled)
                        filesMergeNode.SetSourceSelectedInternal(value, false);
                }
                foreach (var directoryMergeNode in this.SubDirectories)
                {
                    if (directoryMergeNode.MergeAction == MergeAction.None)
                        continue;
                    directoryMergeNode.SetSourceSelectedInternal(value, true, false);
                }
                // The node then takes on the children's common state instead of the requested
                // value. For example, a request for true where a disabled file stays false gives
                // differing children, so the result is null.
                var childrenSelectionState = this.GetChildrenSelectionState();
                if (childrenSelectionState.ChangedChildsExist)
                    value = childrenSelectionState.ChildSourceSelectionState;
            }
            this.sourceSelected = value;
            this.OnPropertyChanged(nameof(this.SourceSelected));
            this.UpdateMergeDescription();
            // Recursive calls and UpdateMergeAction pass false here, so only the outermost change
            // walks up the parent chain.
            if (!updateParent)
                return;
            this.ParentDirectoryNode?.UpdateSourceSelectedByChild();
        }

        /// <summary>
        /// Swapping the target directory can turn the action into Excluded, Added or a recomputed
        /// comparison, so everything derived from it is refreshed.
        /// </summary>
        internal void UpdateMergeAction(IDirectory newTargetDirectory)
        {
            this.TargetDirectory = newTargetDirectory;
            this.UpdateMergeAction();
        }

        /// <summary>
        /// The order matters: the action is computed first, because the statistic and the
        /// selection-enabled flag read it. Selection is then reset to false without cascading and
        /// without notifying the parent.
        /// </summary>
        internal void UpdateMergeAction()
        {
            this.MergeAction = this.ComputeMergeAction();
            this.OnPropertyChanged(nameof(this.MergeAction));
            this.UpdateStatistic();
            this.UpdateIsSelectionEnabled();
            this.SetSourceSelectedInternal(new bool?(false), false, false);
        }

        /// <summary>
        /// Does nothing if no child is changed. An excluded directory whose changed children are
        /// all selected becomes null, not true, and an added directory whose changed children are
        /// all unselected becomes null, not false. The result is passed on with updateParent true,
        /// so the walk continues up to the root.
        /// </summary>
        internal void UpdateSourceSelectedByChild()
        {
            var childrenSelectionState = this.GetChildrenSelectionState();
            if (!childrenSelectionState.ChangedChildsExist)
                return;
            var sourceSelected = childrenSelectionState.ChildSourceSelectionState;
            if (this.MergeAction == MergeAction.Excluded && childrenSelectionState.ChildSourceSelectionState.HasValue && childrenSelectionState.ChildSourceSelectionState.Value)
                sourceSelected = new bool?();
            else if (this.MergeAction == MergeAction.Added && childrenSelectionState.ChildSourceSelectionState.HasValue && !childrenSelectionState.ChildSourceSelectionState.Value)
                sourceSelected = new bool?();
            this.SetSourceSelectedInternal(sourceSelected, false, true);
        }

        /// <summary>
        /// Only a target gives Excluded, only a source gives Added, and neither side throws. With
        /// both sides, the action is None when every child is None, which includes a directory with
        /// no children, and Modified otherwise.
        /// </summary>
        private MergeAction ComputeMergeAction()
        {
            if (this.TargetDirectory != null && this.SourceDirectory == null)
                return MergeAction.Excluded;
            if (this.TargetDirectory == null && this.SourceDirectory != null)
                return MergeAction.Added;
            if (this.TargetDirectory == null || this.SourceDirectory == null)
                throw new InvalidOperationException("Directory merge node found with no archive folders!");
            return this.Children.All(n => n.MergeAction == MergeAction.None) ? MergeAction.None : MergeAction.Modified;
        }

        /// <summary>
        /// The disposing flag is not consulted, so children are disposed on both paths. Only the
        /// root deletes its temp folder, which removes the whole tree because descendant paths nest
        /// under it. IOException is swallowed, so disposal still marks the node done.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.disposed)
                return;
            // ChildrenList holds file nodes as well as directories, and each of them is disposed.
            foreach (var directoryMergeNode in this.ChildrenList)
                directoryMergeNode.Dispose();
            if (this.IsRoot)
            {
                var tempPath = this.TempPath;
                if (Directory.Exists(tempPath))
                {
                    try
                    {
                        Directory.Delete(tempPath, true);
                    }
                    catch (IOException)
                    {
                        // ignored
                    }
                }
            }
            this.disposed = true;
        }

        /// <summary>
        /// Unchanged children are ignored. With no changed children the result is (false, null). If
        /// the first changed child is null or any changed child differs from it, the result is
        /// (true, null); otherwise it is (true, common value). For example, changed children true,
        /// true give true, while true, false give null.
        /// </summary>
        private ChildrenSelectionState GetChildrenSelectionState()
        {
            var firstRelevant = this.Children.FirstOrDefault(c => c.MergeAction != MergeAction.None);
            if (firstRelevant == null)
                return new ChildrenSelectionState(false, new bool?());
            if (!firstRelevant.SourceSelected.HasValue)
                return new ChildrenSelectionState(true, new bool?());
            if (!this.Children.Where(c => c.MergeAction != MergeAction.None).All(c =>
            {
                var sourceSelected = c.SourceSelected;
                var nullable = firstRelevant.SourceSelected;
                return sourceSelected.GetValueOrDefault() == nullable.GetValueOrDefault() && sourceSelected.HasValue == nullable.HasValue;
            }))
                return new ChildrenSelectionState(true, new bool?());
            return new ChildrenSelectionState(true, firstRelevant.SourceSelected);
        }

        /// <summary>
        /// An unchanged directory is never selectable. A modified or excluded directory with
        /// children is selectable only if its statistic counts at least one selectable child. Empty
        /// ones, added ones and any other action are always selectable.
        /// </summary>
        private bool GetIsSelectionEnabled()
        {
            switch (this.MergeAction)
            {
                case MergeAction.None:
                    return false;
                case MergeAction.Modified:
                case MergeAction.Excluded:
                    if (this.HasChildren)
                        return this.Statistic.SelectableCount > 0;
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The first line names the directory and its kind of difference, and the second line
        /// states the outcome. Null selection counts as "will be added" for an added directory but
        /// as "no changes" for an excluded one.
        /// </summary>
        private string GetMergeDescription()
        {
            var stringBuilder = new StringBuilder();
            switch (this.MergeAction)
            {
                case MergeAction.None:
                    stringBuilder.AppendLine(string.Format(Resources.DirectoryIdentical, this.Name));
                    stringBuilder.Append(Resources.NoChangesWillBeDone);
                    break;
                case MergeAction.Modified:
                    stringBuilder.AppendLine(string.Format(Resources.DirectoryPartiallyDifferent, this.Name));
                    if (!this.SourceSelected.HasValue)
                        stringBuilder.Append(Resources.DirectoyChangesWillBePartiallyDone);
                    else if (this.SourceSelected.Value)
                        stringBuilder.Append(Resources.DirectoyChangesWillBeAllDone);
                    else
                        stringBuilder.Append(Resources.NoChangesWillBeDone);
                    break;
                case MergeAction.Added:
                    stringBuilder.AppendLine(string.Format(Resources.DirectoryAdded, this.Name));
                    if (!this.SourceSelected.HasValue || this.SourceSelected.Value)
                    {
                        stringBuilder.Append(Resources.SourceDirectoryWillBeAdded);
                        break;
                    }
                    stringBuilder.Append(Resources.NoChangesWillBeDone);
                    break;
                case MergeAction.Excluded:
                    stringBuilder.AppendLine(string.Format(Resources.DirectoryDeleted, this.Name));
                    if (this.SourceSelected.HasValue && this.SourceSelected.Value)
                    {
                        stringBuilder.Append(Resources.ProjectDirectoryWillBeDeleted);
                        break;
                    }
                    stringBuilder.Append(Resources.NoChangesWillBeDone);
                    break;
            }
            return stringBuilder.ToString();
        }

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Replaces the cached value and then raises the event, so bindings re-read the property
        /// and trigger a fresh computation.
        /// </summary>
        private void UpdateIsSelectionEnabled()
        {
            this.lazyIsSelectionEnabled = new Lazy<bool>(new Func<bool>(this.GetIsSelectionEnabled));
            this.OnPropertyChanged(nameof(this.IsSelectionEnabled));
        }

        private void UpdateMergeDescription()
        {
            this.lazyMergeDescription = new Lazy<string>(new Func<string>(this.GetMergeDescription));
            this.OnPropertyChanged(nameof(this.MergeDescription));
        }

        private void UpdateStatistic()
        {
            this.lazyStatistic = new Lazy<DirectoryChildrenStatistic>(() => new DirectoryChildrenStatistic(this));
            this.OnPropertyChanged(nameof(this.Statistic));
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Pairs whether any child is changed with the value those changed children share, which is
        /// null when they disagree.
        /// </summary>
        private struct ChildrenSelectionState
        {
            public readonly bool ChangedChildsExist;

            public readonly bool? ChildSourceSelectionState;

            public ChildrenSelectionState(bool changedChildsExist, bool? childSourceSelectionState)
            {
                this.ChangedChildsExist = changedChildsExist;
                this.ChildSourceSelectionState = childSourceSelectionState;
            }
        }

        #endregion
    }
}
