/*
 * The tree overloads serve presses on the free area and every move; the item overloads serve
 * presses, double clicks and releases on that item. Moves arrive only through the tree.
 */
namespace BelneVel.MultiSelectTreeView
{
    using System.Windows.Input;

    using BelneVel.MultiSelectTreeView.Controls;

    /// <summary>
    /// Mouse input of a <see cref="MultiSelectTreeView"/> and of its items.
    /// </summary>
    public interface IMouseHandler
    {
        void OnMouseDown(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e);

        void OnMouseDown(MultiSelectTreeView tree, MouseButtonEventArgs e);

        void OnMouseDoubleClick(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e);

        void OnMouseUp(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e);

        void OnMouseMove(MultiSelectTreeView tree, MouseEventArgs e);
    }
}
