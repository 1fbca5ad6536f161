/*
 * Carries the nodes being dragged, each paired with its requested copy, move or none action.
 */
using System.Collections.Generic;

namespace LanviTix.CellDiagram.Implementation.DragDrop
{
    public class DragDropInfo
    {
        public DragDropInfo(IEnumerable<DropItem> dropItems)
        {
            DropItems = dropItems;
        }

        public IEnumerable<DropItem> DropItems { get; }
    }
}
