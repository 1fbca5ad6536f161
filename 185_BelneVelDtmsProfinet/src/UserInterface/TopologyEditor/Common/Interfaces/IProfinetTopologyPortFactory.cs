/*
 * Topology port factory that also exposes the ushort subslot number of the standard interface.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface IProfinetTopologyPortFactory : ITopologyPortFactory
    {
        ushort StandardInterfaceSubslotNumber { get; }
    }
}
