namespace BelneVel.WorkOnline.View
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Data;

    using BelneVel.MultiSelectTreeView.Controls;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.FileOperationsUtil;
    using BelneVel.WorkOnline.ViewModel;

    /// <summary>
    /// The explorer of the controller and project files: a tree of several selectable nodes over the
    /// repositories view model (the DataContext), with default action, cut/copy/paste, rename
    /// requests and the failures of copy and move operations reported as events.
    /// </summary>
    public class RepositoryTreeView : UserControl, INodeRenameManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryTreeView"/> class.
        /// </summary>
        public RepositoryTreeView()
        {
            this.TheTreeView = new BelneVel.MultiSelectTreeView.Controls.MultiSelectTreeView();
            this.TheTreeView.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Children"));
            this.TheTreeView.SelectionChanged += this.OnTreeSelectionChanged;
            // The read-only handler lies on top, so drops onto a repository being debugged stop there.
            this.TheTreeView.PushInputHandler(new RepositoryTreeViewInputHandler(this));
            this.TheTreeView.PushInputHandler(new DebuggingReadOnlyInputHandler(this));
            this.Content = this.TheTreeView;
        }

        /// <summary>
        /// Raised when a copy into the tree failed.
        /// </summary>
        public event EventHandler<PasteEventArgs> CopyFailed;

        /// <summary>
        /// Raised when a file is to be renamed; the handler does the renaming or cancels it.
        /// </summary>
        public event EventHandler<FileRenamingEventArgs> FileRenaming;

        /// <summary>
        /// Raised when the explorer wants the focus.
        /// </summary>
        public event EventHandler FocusRequested;

        /// <summary>
        /// Raised when a move inside the tree failed.
        /// </summary>
        public event EventHandler<PasteEventArgs> MoveFailed;

        /// <summary>
        /// Raised when the selected nodes are to be moved to the recycle bin.
        /// </summary>
        public event EventHandler MoveSelectionToRecycleBin;

        /// <summary>
        /// Raised by the default action of a node (double click, Return).
        /// </summary>
        public event EventHandler<NodeEventArgs> NodeAction;

        /// <summary>
        /// Raised when the user asks for a search (Ctrl+F).
        /// </summary>
        public event EventHandler SearchRequest;

        /// <summary>
        /// Raised when the selection changed.
        /// </summary>
        public event EventHandler<RepositoryTreeSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Raised when the selected nodes are to be deleted.
        /// </summary>
        public event EventHandler SelectionDeleted;

        /// <summary>
        /// Gets the node last clicked, or null when the empty tree space was clicked.
        /// </summary>
        public NodeViewModel ClickedNode => (this.LastClickTarget as MultiSelectTreeViewItem)?.DataContext as NodeViewModel;

        /// <summary>
        /// Gets or sets the item or tree last clicked.
        /// </summary>
        public object LastClickTarget { get; set; }

        /// <summary>
        /// Gets the repositories shown at the top of the tree.
        /// </summary>
        public IEnumerable<NodeViewModel> RootNodes
        {
            get
            {
                var root = this.DataContext as ParentNodeViewModel;
                return root != null ? root.Children.ToList() : Enumerable.Empty<NodeViewModel>();
            }
        }

        /// <summary>
        /// Gets the selected items of the tree.
        /// </summary>
        public IList SelectedItems => this.TheTreeView.SelectedItems;

        /// <summary>
        /// Gets the node last selected.
        /// </summary>
        public NodeViewModel SelectedNode => this.TheTreeView.LastSelectedItem as NodeViewModel ?? this.SelectedNodes.FirstOrDefault();

        /// <summary>
        /// Gets the selected nodes.
        /// </summary>
        public IEnumerable<NodeViewModel> SelectedNodes => this.SelectedItems.OfType<NodeViewModel>().ToList();

        /// <summary>
        /// Gets the tree control.
        /// </summary>
        public BelneVel.MultiSelectTreeView.Controls.MultiSelectTreeView TheTreeView { get; private set; }

        /// <summary>
        /// Gets every node loaded in the tree, parents before their children.
        /// </summary>
        /// <returns>The nodes.</returns>
        public IEnumerable<NodeViewModel> AllNodes()
        {
            var pending = new Stack<NodeViewModel>(this.RootNodes.Reverse());
            while (pending.Count > 0)
            {
                var node = pending.Pop();
                yield return node;
                var parent = node as ParentNodeViewModel;
                if (parent != null && parent.Loaded)
                {
                    foreach (var child in parent.Children.Reverse())
                    {
                        pending.Push(child);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether every selected node can be copied.
        /// </summary>
        /// <returns>True when there is a selection that can be copied.</returns>
        public bool CanCopySelectedNodes()
        {
            var nodes = this.SelectedNodes.ToList();
            return nodes.Count > 0 && nodes.All(n => n.CanCopy());
        }

        /// <summary>
        /// Gets a value indicating whether every selected node can be cut.
        /// </summary>
        /// <returns>True when there is a selection that can be cut.</returns>
        public bool CanCutSelectedNodes()
        {
            var nodes = this.SelectedNodes.ToList();
            return nodes.Count > 0 && nodes.All(n => n.CanCut());
        }

        /// <summary>
        /// Gets a value indicating whether the clipboard can be pasted into the selected node.
        /// </summary>
        /// <returns>True when the one selected node takes a paste.</returns>
        public bool CanPaste()
        {
            var nodes = this.SelectedNodes.ToList();
            return nodes.Count == 1 && nodes[0].CanPaste();
        }

        /// <summary>
        /// Gets a value indicating whether the one selected node can be renamed.
        /// </summary>
        /// <returns>True when one editable node is selected.</returns>
        public bool CanRenameSelectedNodes()
        {
            var nodes = this.SelectedNodes.ToList();
            return nodes.Count == 1 && nodes[0].IsEditable;
        }

        /// <summary>
        /// Removes the cut mark of every node.
        /// </summary>
        public void ClearCutMark()
        {
            foreach (var node in this.AllNodes())
            {
                node.IsCut = false;
            }
        }

        /// <summary>
        /// Puts the selected nodes on the clipboard for a copy.
        /// </summary>
        public void CopySelectedNodes()
        {
            if (!this.CanCopySelectedNodes())
            {
                return;
            }

            this.ClearCutMark();
            var dataObject = new DataObject();
            foreach (var node in this.SelectedNodes)
            {
                node.Copy(dataObject);
            }

            Clipboard.SetDataObject(dataObject);
        }

        /// <summary>
        /// Puts the selected nodes on the clipboard for a move and marks them.
        /// </summary>
        public void CutSelectedNodes()
        {
            if (!this.CanCutSelectedNodes())
            {
                return;
            }

            this.ClearCutMark();
            var dataObject = new DataObject();
            foreach (var node in this.SelectedNodes)
            {
                node.Cut(dataObject);
                node.IsCut = true;
            }

            Clipboard.SetDataObject(dataObject);
        }

        /// <summary>
        /// Finds the loaded node of a repository, file or directory by its full path.
        /// </summary>
        /// <param name="path">The full path.</param>
        /// <returns>The node, or null.</returns>
        public NodeViewModel FindNode(string path)
        {
            return this.AllNodes().FirstOrDefault(n => PathEquals(GetNodePath(n), path));
        }

        /// <summary>
        /// Selects one node, brings it into view and asks for the focus.
        /// </summary>
        /// <param name="node">The node.</param>
        public void FocusAndSelect(NodeViewModel node)
        {
            this.TheTreeView.ClearSelection();
            this.TheTreeView.SelectItem(node, false);
            this.TheTreeView.Focus();
            this.FocusRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The default action of an item: parents that expand on double click expand or collapse,
        /// every node is reported through <see cref="NodeAction"/>.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="e">The input that caused it.</param>
        public void OnItemDefaultAction(MultiSelectTreeViewItem item, RoutedEventArgs e)
        {
            var node = item?.DataContext as NodeViewModel;
            if (node == null)
            {
                return;
            }

            var parent = node as ParentNodeViewModel;
            if (parent != null && parent.ExpandOnDoubleClick)
            {
                parent.IsExpanded = !parent.IsExpanded;
            }

            this.NodeAction?.Invoke(this, new NodeEventArgs(node));
            e.Handled = true;
        }

        /// <summary>
        /// Pastes the clipboard into the selected node; copy and move failures are reported.
        /// </summary>
        public void Paste()
        {
            if (!this.CanPaste())
            {
                return;
            }

            try
            {
                this.SelectedNode.Paste();
                this.ClearCutMark();
            }
            catch (FileOperationException foe)
            {
                if (foe.Type == FileOperationException.OperationType.Move)
                {
                    this.RaiseMoveFailed(foe.FilePath, foe);
                }
                else
                {
                    this.RaiseCopyFailed(foe.FilePath, foe);
                }
            }
        }

        /// <summary>
        /// Moves files or folders dropped from the explorer into a directory of the tree; a failure is reported.
        /// </summary>
        /// <param name="files">The paths dropped.</param>
        /// <param name="target">The directory they are dropped on.</param>
        public void ExplorerMove(string[] files, ExistingDirectoryViewModel target)
        {
            try
            {
                FileOperation.Move(target.Directory.FullPath, files, target.MessageBox);
            }
            catch (FileOperationException foe)
            {
                this.RaiseMoveFailed(foe.FilePath, foe);
            }
        }

        /// <summary>
        /// Copies files or folders dropped from the explorer into a directory of the tree; a failure is reported.
        /// </summary>
        /// <param name="files">The paths dropped.</param>
        /// <param name="target">The directory they are dropped on.</param>
        public void ExplorerCopy(string[] files, ExistingDirectoryViewModel target)
        {
            try
            {
                FileOperation.Copy(target.Directory.FullPath, files, target.MessageBox);
            }
            catch (FileOperationException foe)
            {
                this.RaiseCopyFailed(foe.FilePath, foe);
            }
        }

        /// <summary>
        /// Reports a failed copy.
        /// </summary>
        /// <param name="fileOrFolder">The file or folder.</param>
        /// <param name="exception">The failure.</param>
        public void RaiseCopyFailed(string fileOrFolder, Exception exception)
        {
            this.CopyFailed?.Invoke(this, new PasteEventArgs(fileOrFolder, exception));
        }

        /// <summary>
        /// Reports a failed move.
        /// </summary>
        /// <param name="fileOrFolder">The file or folder.</param>
        /// <param name="exception">The failure.</param>
        public void RaiseMoveFailed(string fileOrFolder, Exception exception)
        {
            this.MoveFailed?.Invoke(this, new PasteEventArgs(fileOrFolder, exception));
        }

        /// <summary>
        /// Asks for a search.
        /// </summary>
        public void RaiseSearchRequest()
        {
            this.SearchRequest?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks for the selected nodes to be deleted, to the recycle bin or for good.
        /// </summary>
        /// <param name="toRecycleBin">True to move them to the recycle bin.</param>
        public void RaiseDeleteSelection(bool toRecycleBin)
        {
            (toRecycleBin ? this.MoveSelectionToRecycleBin : this.SelectionDeleted)?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reloads the tree.
        /// </summary>
        public void Refresh()
        {
            (this.DataContext as ParentNodeViewModel)?.Refresh();
        }

        /// <summary>
        /// Asks for a file to be renamed: the handler of <see cref="FileRenaming"/> does it.
        /// </summary>
        /// <param name="fileToRename">The file.</param>
        /// <param name="suggestedName">The new name.</param>
        /// <param name="silent">True for a rename without questions.</param>
        /// <returns>True when the file was renamed.</returns>
        public bool RenameFile(IFile fileToRename, string suggestedName, bool silent)
        {
            var newPath = Path.Combine(Path.GetDirectoryName(fileToRename.FullPath) ?? string.Empty, suggestedName);
            var args = new FileRenamingEventArgs(fileToRename.FullPath, newPath, silent);
            var handler = this.FileRenaming;
            if (handler == null)
            {
                return false;
            }

            handler(this, args);
            return !args.Cancel;
        }

        /// <summary>
        /// Selects the nodes named by their paths in the tree (as the nodes write themselves).
        /// </summary>
        /// <param name="nodes">The node paths.</param>
        public void SelectNodes(IEnumerable<string> nodes)
        {
            var wanted = new HashSet<string>(nodes, StringComparer.OrdinalIgnoreCase);
            this.TheTreeView.ClearSelection();
            foreach (var node in this.AllNodes().Where(n => wanted.Contains(n.ToString())))
            {
                this.TheTreeView.SelectItem(node, true);
            }
        }

        /// <inheritdoc />
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RepositoryTreeViewAutomationPeer(this);
        }

        private static string GetNodePath(NodeViewModel node)
        {
            var item = node.NodeObject as IRepositoryItem;
            if (item != null)
            {
                return item.FullPath;
            }

            var repository = node.NodeObject as IFileRepository;
            return repository?.RootPath;
        }

        private static bool PathEquals(string first, string second)
        {
            if (first == null || second == null)
            {
                return false;
            }

            return string.Equals(first.TrimEnd('\\', '/'), second.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
        }

        private void OnTreeSelectionChanged(object sender, EventArgs e)
        {
            var selected = this.SelectedNodes.ToList();
            this.SelectionChanged?.Invoke(this, new RepositoryTreeSelectionChangedEventArgs(selected, this.TheTreeView.LastSelectedItem as NodeViewModel));
        }
    }
}
