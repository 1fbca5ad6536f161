/*
 * Handles drag and drop of files and folders in the explorer tree, both within the tree and to or
 * from other applications. StartDrag packs the selected paths as a file drop list plus the nodes
 * under a private format. OnDragOver reports the effect a drop on a directory would have, and
 * OnDrop performs the copy or move through FileOperation. OnPushed and OnPopped attach and detach
 * the tree whose selection a move clears.
 */
namespace BelneVel.WorkOnline.View
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using BelneVel.MultiSelectTreeView;
    using BelneVel.MultiSelectTreeView.Controls;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.FileOperationsUtil;
    using BelneVel.WorkOnline.ViewModel;

    using IDragDropHandler = BelneVel.WorkOnline.Contracts.IDragDropHandler;

    public class FileDragDropHandler : IDragDropHandler, ITreeViewConnector
    {
        #region fields

        /// <summary>
        /// Data format name under which StartDrag stores the dragged nodes; its presence is how a
        /// drop is recognised as coming from this tree.
        /// </summary>
        private const string InternalDrop = "InternalKrcExplorerDragDrop";

        private MultiSelectTreeView treeView;

        #endregion



        public void OnDrop(NodeViewModel node, DragEventArgs args)
        {
            var files = (string[])args.Data.GetData(DataFormats.FileDrop);
            if (files.Length == 0)
            {
                return;
            }

            var dest = node as ExistingDirectoryViewModel;
            if (dest == null)
            {
                return;
            }

            if (ShouldDropOperationBeAMove(args.Data, files, dest))
            {
                FileOperation.Move(dest.Directory.FullPath, files, dest.MessageBox);

                // The selection is cleared only after a move; the null check covers the case where
                // no tree has been attached through OnPushed.
                this.treeView?.ClearSelection();
            }
            else
            {
                FileOperation.Copy(dest.Directory.FullPath, files, dest.MessageBox);
            }
        }

        public DragDropEffects OnDragOver(NodeViewModel node, DragEventArgs args)
        {
            var destination = node as ExistingDirectoryViewModel;
            if (destination == null || !args.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return DragDropEffects.None;
            }

            var files = (string[])args.Data.GetData(DataFormats.FileDrop);
            if (!FileOperation.IsDropAllowed(destination.Directory.FullPath, files))
            {
                return DragDropEffects.None;
            }

            if (!ShouldDropOperationBeAMove(args.Data, files, destination))
            {
                return DragDropEffects.Copy;
            }

            return DragDropEffects.Move;
        }

        public DataObject StartDrag(IList<NodeViewModel> selectedNodes)
        {
            var selectedFiles = selectedNodes.OfType<ExistingFileViewModel>().Select(f => f.File.FullPath);
            // Directories whose parent is a repository node are left out, so the top-level folders
            // of a repository cannot be dragged; Union also drops duplicate paths.
            var selectedDirs = selectedNodes.OfType<ExistingDirectoryViewModel>()
                .Where(f => !(f.Parent is RepositoryViewModel)).Select(d => d.Directory.FullPath);

            var items = selectedFiles.Union(selectedDirs).ToArray();
            if (!items.Any())
            {
                return null;
            }

            var collection = new StringCollection();
            collection.AddRange(items);

            var dataObject = new DataObject();
            dataObject.SetFileDropList(collection);
            dataObject.SetData(InternalDrop, selectedNodes);

            return dataObject;
        }

        public void OnPushed(MultiSelectTreeView treeView)
        {
            this.treeView = treeView;
        }

        public void OnPopped()
        {
            this.treeView = null;
        }

        private static bool ShouldDropOperationBeAMove(
            System.Windows.IDataObject data,
            IEnumerable<string> filesOrFolders,
            ExistingDirectoryViewModel destination)
        {
            // Example: an internal drag whose paths all lie under the destination repository's
            // root moves with no modifier and copies with Ctrl held. If any path lies outside that
            // root, it copies by default and moves only with Ctrl. Drags from other applications
            // move only with Shift. The comparisons are exact, so Ctrl+Shift counts as neither
            // Ctrl nor Shift.
            if (data.GetDataPresent(InternalDrop))
            {
                // files from krc explorer
                // everything is moved an krcexplorer internal drag'n'drop
                if (filesOrFolders.Any(
                    f => !FileOperation.EqualsOrStartsWith(
                        f,
                        destination.Directory.Repository.RootPath)))
                {
                    // files from outside of this repos root folder require a we to see if we
                    // want to copy or move the files.
                    return Keyboard.Modifiers == ModifierKeys.Control;
                }

                // krcexplorer drop
                return Keyboard.Modifiers != ModifierKeys.Control;
            }

            return Keyboard.Modifiers == ModifierKeys.Shift;
        }
    }
}
