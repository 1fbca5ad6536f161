/*
 * Drop target contract that tests whether a DragDropInfo may be dropped and performs the drop.
 */
namespace BelneVel.Controls.DragDrop
{
    using System.Windows;
    using System.Windows.Controls;

    public interface IDropTarget
    {
        bool AllowDrop(DragDropInfo dragDropInfo);

        void Drop(DragDropInfo dragDropInfo);
    }
}
