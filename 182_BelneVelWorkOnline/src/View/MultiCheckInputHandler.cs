/*
 * Keyboard and mouse handling for the synchronization tree, whose rows are SyncItemViewModel items
 * and whose data context is a SyncJobViewModel. Only the tree-level key-down and mouse-down
 * handlers do anything. Keys toggle or activate items, select all rows, close the job or start
 * synchronization, and a click on the tree clears the selection. The other interface members are
 * empty.
 */
namespace BelneVel.WorkOnline.View
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using BelneVel.MultiSelectTreeView;
    using BelneVel.MultiSelectTreeView.Controls;
    using BelneVel.WorkOnline.ViewModel;

    public class MultiCheckInputHandler : IKeyboardHandler, IStackedInputHandler, IMouseHandler
    {
        #region IInputHandler Members

        public void OnPreviewKeyDown(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e)
        {
        }

        public void OnPreviewKeyUp(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e)
        {
        }

        public void OnPreviewKeyDown(MultiSelectTreeView tree, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Space acts on the first selected item only. If any selected item has an unsolved
                // conflict, that first item is set active rather than toggled; otherwise its
                // IsActive is flipped. An empty selection does nothing.
                IList<SyncItemViewModel> selected = tree.SelectedItems.OfType<SyncItemViewModel>().ToList();
                if (selected.Any(v => v.HasUnsolvedConflict))
                {
                    selected.First().IsActive = true;
                }
                else
                {
                    var modifiedItem = selected.FirstOrDefault();
                    if (modifiedItem != null)
                    {
                        modifiedItem.IsActive = !modifiedItem.IsActive;
                    }
                }
            }

            // Ctrl+Shift+A activates every row and returns before the plain Ctrl+A branch. This
            // check looks only at the left Ctrl and left Shift keys, while Ctrl+A accepts either
            // Ctrl key.
            if (e.Key == Key.A && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift))
            {
                foreach (var item in tree.Items.OfType<SyncItemViewModel>().ToList())
                {
                    item.IsActive = true;
                }

                return;
            }

            if (e.Key == Key.A)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    foreach (var item in tree.Items.OfType<SyncItemViewModel>())
                    {
                        item.IsSelected = true;
                    }
                }
            }

            // Escape asks the job view model to close; the cast assumes the tree's data context is
            // a SyncJobViewModel.
            if (e.Key == Key.Escape)
            {
                ((SyncJobViewModel)tree.DataContext).RequestClose();
            }

            // Return starts synchronization only when the job's command allows it.
            if (e.Key == Key.Return)
            {
                var viewmodel = (SyncJobViewModel)tree.DataContext;
                if (viewmodel.SynchronizeCommand.CanExecute(null))
                {
                    viewmodel.SynchronizeCommand.Execute(null);
                }
            }
        }

        public void OnPreviewKeyUp(MultiSelectTreeView tree, KeyEventArgs e)
        {
        }

        public void OnKeyDown(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e)
        {
        }

        public void OnKeyDown(MultiSelectTreeView tree, KeyEventArgs e)
        {
        }

        public void OnKeyUp(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e)
        {
        }

        public void OnMouseDown(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e)
        {
        }

        public void OnMouseDown(MultiSelectTreeView tree, MouseButtonEventArgs e)
        {
            tree.ClearSelection();
        }

        public void OnMouseDoubleClick(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e)
        {
        }

        public void OnMouseUp(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e)
        {
        }

        public void OnMouseMove(MultiSelectTreeView tree, MouseEventArgs e)
        {
        }

        #endregion
    }
}
