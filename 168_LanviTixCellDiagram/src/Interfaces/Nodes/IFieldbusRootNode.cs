/*
 * Fieldbus root node exposing a device controller, a callback action and an IStructureProvider for
 * fieldbus nodes.
 */
using System;
using BelneVel.Atoms.Device;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IFieldbusRootNode : INode
    {
        Action CallBackAction { get; }

        IDeviceController DeviceController { get; }

        IStructureProvider FieldbusNodeProvider { get; }
    }
}
