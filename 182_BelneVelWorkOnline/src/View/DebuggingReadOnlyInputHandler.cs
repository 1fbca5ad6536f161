/*
 * Blocks drag-and-drop on the repository tree while the repository that owns the target node has a
 * debugger attached. Drop and drag-over events on a tree item walk up from the item's node through
 * its Parent links to the nearest RepositoryViewModel. When that repository reports
 * IsDebuggerAttached, the event is marked handled, and during drag-over the effects are set to
 * None. StartDrag returns false, so this handler never begins a drag; EndDrag and drops on the
 * bare tree do nothing.
 */
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using BelneVel.MultiSelectTreeView;
using BelneVel.MultiSelectTreeView.Controls;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Properties;
using BelneVel.WorkOnline.ViewModel;
using System.Windows;
using IDragDropHandler = BelneVel.MultiSelectTreeView.IDragDropHandler;

namespace BelneVel.WorkOnline.View
{
    public class DebuggingReadOnlyInputHandler : IDragDropHandler, IStackedInputHandler
    {
        public DebuggingReadOnlyInputHandler(RepositoryTreeView treeView)
        {
            TreeView = treeView;
        }

        public void EndDrag(MultiSelectTreeView.Controls.MultiSelectTreeView tree, MultiSelectTreeViewItem item)
        {
        }

        public void OnDrop(MultiSelectTreeView.Controls.MultiSelectTreeView sender, DragEventArgs e)
        {
        }

        public void OnDrop(MultiSelectTreeViewItem target, DragEventArgs e)
        {
            // prevent drop/move operations during debugging
            var node = target.DataContext as NodeViewModel;
            // Handled is assigned the result either way, so outside debug mode it is set to false
            // here rather than left as it was.
            e.Handled = IsRepositoryInDebugMode(node);
        }

        public bool StartDrag(MultiSelectTreeView.Controls.MultiSelectTreeView tree, MultiSelectTreeViewItem item)
        {
            // Returning false means this handler never starts a drag.
            return false;
        }

        public void OnDragOver(MultiSelectTreeViewItem target, DragEventArgs e)
        {
            var node = target.DataContext as NodeViewModel;
            // A DataContext that is not a NodeViewModel gives null, which counts as not debugging,
            // so the event is left untouched.
            if (IsRepositoryInDebugMode(node))
            {
                // deny drop
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        public void OnPreviewDrop(MultiSelectTreeViewItem target, DragEventArgs e)
        {
            // prevent drop/move operations during debugging
            var node = target.DataContext as NodeViewModel;
            e.Handled = IsRepositoryInDebugMode(node);
        }

        public RepositoryTreeView TreeView { get; protected set; }

        /// <summary>
        /// Example: for a file under a directory under a repository, the loop runs twice (file to
        /// directory, directory to repository). A node that is itself a RepositoryViewModel skips
        /// the loop. A null node, or a chain with no repository, yields false.
        /// </summary>
        private static bool IsRepositoryInDebugMode(NodeViewModel node)
        {
            NodeViewModel current = node;
            RepositoryViewModel repository = node as RepositoryViewModel;
            while (repository == null && current != null)
            {
                current = current.Parent;
                repository = current as RepositoryViewModel;
            }

            return repository != null && repository.IsDebuggerAttached;
        }
    }
}
