/*
 * Tree node that exposes its cell through TheCell.
 */
using BelneVel.Atoms;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface ICellNode : INode
    {
        ICell TheCell { get; }
    }
}
