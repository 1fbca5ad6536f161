/*
 * Drop handling contract; both methods take a DragDropInfo listing the dragged nodes and their
 * copy, move or none actions.
 */
using System.Diagnostics.CodeAnalysis;
using LanviTix.CellDiagram.Implementation.DragDrop;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    [SuppressMessage( "Microsoft.Naming", "CA1715" )]
    public interface IDropTarget
    {
        bool CanDrop(DragDropInfo dragDropInfo);

        void Drop(DragDropInfo dragDropInfo);
    }
}
