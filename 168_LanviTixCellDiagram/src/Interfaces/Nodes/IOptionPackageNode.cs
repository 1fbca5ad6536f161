/*
 * Exposes one option description and its device controller; it does not extend INode.
 */
using BelneVel.Atoms.Device;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IOptionPackageNode
    {
        IDeviceController DeviceController { get; }

        IOptionDescription Option { get; }
    }
}
