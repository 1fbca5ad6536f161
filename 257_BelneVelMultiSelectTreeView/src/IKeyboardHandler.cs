/*
 * A single key press can reach one handler through both overloads. Preview events tunnel, so they
 * arrive from the tree before the item; KeyDown bubbles, so it arrives from the item before the
 * tree. Key-up comes only through the item overload.
 */
namespace BelneVel.MultiSelectTreeView
{
    using System.Windows.Input;

    using BelneVel.MultiSelectTreeView.Controls;

    /// <summary>
    /// Keyboard input of a <see cref="MultiSelectTreeView"/> and of its items.
    /// </summary>
    public interface IKeyboardHandler
    {
        void OnPreviewKeyDown(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e);

        void OnPreviewKeyUp(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e);

        void OnPreviewKeyDown(MultiSelectTreeView tree, KeyEventArgs e);

        void OnPreviewKeyUp(MultiSelectTreeView tree, KeyEventArgs e);

        void OnKeyDown(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e);

        void OnKeyDown(MultiSelectTreeView tree, KeyEventArgs e);

        void OnKeyUp(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e);
    }
}
