/*
 * Exposes a device controller's option descriptions as a domain object list; it does not extend
 * INode.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IOptionPackagesNode
    {
        IDeviceController DeviceController { get; }

        IDomainObjectList<IOptionDescription> Options { get; }
    }
}
