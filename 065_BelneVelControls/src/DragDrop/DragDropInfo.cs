namespace BelneVel.Controls.DragDrop
{
    using System.Collections;

    /// <summary>
    /// Describes one drag and drop operation: where the dragged object comes from, what it is and
    /// where, relative to which item, it is dropped.
    /// </summary>
    public class DragDropInfo
    {
        public DragDropInfo(
            IEnumerable sourceItems,
            IEnumerable targetItems,
            object draggedObject,
            object targetObject,
            PositionOnTarget positionOnTarget)
        {
            SourceItems = sourceItems;
            TargetItems = targetItems;
            DraggedObject = draggedObject;
            TargetObject = targetObject;
            PositionOnTarget = positionOnTarget;
        }

        /// <summary>
        /// The items of the control the drag started in.
        /// </summary>
        public IEnumerable SourceItems { get; private set; }

        /// <summary>
        /// The items of the control the object is dragged over; null when it is no items control.
        /// </summary>
        public IEnumerable TargetItems { get; private set; }

        public object DraggedObject { get; private set; }

        /// <summary>
        /// The item under the mouse, or null over empty space.
        /// </summary>
        public object TargetObject { get; private set; }

        public PositionOnTarget PositionOnTarget { get; private set; }
    }
}
