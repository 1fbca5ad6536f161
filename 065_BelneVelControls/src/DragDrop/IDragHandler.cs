/*
 * Callbacks for when a drag starts, given the dragged data, and when it finishes.
 */
namespace BelneVel.Controls.DragDrop
{
    public interface IDragHandler
    {
        void HandleDragFinished();

        void HandleDragStarted(object draggedData);
    }
}
