namespace BelneVel.MultiSelectTreeView
{
    using System.Windows;

    using BelneVel.MultiSelectTreeView.Controls;

    /// <summary>
    /// Drag and drop of a <see cref="MultiSelectTreeView"/> and of its items.
    /// </summary>
    public interface IDragDropHandler
    {
        /// <summary>
        /// Starts a drag of <paramref name="item"/>; true when the handler started it.
        /// </summary>
        bool StartDrag(MultiSelectTreeView tree, MultiSelectTreeViewItem item);

        void EndDrag(MultiSelectTreeView tree, MultiSelectTreeViewItem item);

        void OnDragOver(MultiSelectTreeViewItem target, DragEventArgs e);

        void OnPreviewDrop(MultiSelectTreeViewItem target, DragEventArgs e);

        void OnDrop(MultiSelectTreeViewItem target, DragEventArgs e);

        void OnDrop(MultiSelectTreeView sender, DragEventArgs e);
    }
}
