/*
 * Topology alarm extended with ushort slot and subslot numbers.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface IProfinetTopologyAlarm : ITopologyAlarm
    {
        ushort Slot { get; }

        ushort SubSlot { get; }
    }
}
