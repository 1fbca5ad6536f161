/*
 * Tree node that exposes the physical object it stands for.
 */
using BelneVel.Atoms.PhysicalObject;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IPhysicalObjectNode : INode
    {
        IPhysicalObject PhysicalObject { get; }
    }
}
