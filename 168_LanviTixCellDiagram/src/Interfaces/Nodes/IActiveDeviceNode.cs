/*
 * Tree node that exposes the active device it stands for.
 */
using BelneVel.Atoms.Device;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IActiveDeviceNode : INode
    {
        IActiveDevice ActiveDevice { get; }
    }
}
