/*
 * Tree node that exposes the device controller it stands for.
 */
using BelneVel.Atoms.Device;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IControllerNode : INode
    {
        IDeviceController DeviceController { get; }
    }
}
