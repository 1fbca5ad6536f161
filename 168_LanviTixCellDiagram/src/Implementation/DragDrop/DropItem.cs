/*
 * Pairs one dragged node with its DropAction; a DragDropInfo holds a sequence of these for drop
 * targets.
 */
using LanviTix.CellDiagram.Interfaces.Nodes;

namespace LanviTix.CellDiagram.Implementation.DragDrop
{
    public class DropItem
    {
        public DropItem(INode node, DropAction dropAction)
        {
            Node = node;
            DropAction = dropAction;
        }

        public DropAction DropAction { get; }

        public INode Node { get; }
    }
}
