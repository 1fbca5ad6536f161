/*
 * Lets a drag source refuse dragging given data and handle a drop described by DragDropInfo.
 */
namespace BelneVel.Controls.DragDrop
{
    public interface IDragSource
    {
        bool AllowDrag(object draggedData);

        void HandleDrop(DragDropInfo dragDropInfo);
    }
}
