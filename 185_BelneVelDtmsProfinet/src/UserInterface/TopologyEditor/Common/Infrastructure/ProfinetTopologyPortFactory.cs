/*
 * Supplies 0x8000 as the standard interface subslot number, the base from which port subslot
 * numbers are counted.
 */
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  internal class ProfinetTopologyPortFactory : IProfinetTopologyPortFactory
  {
    public ushort StandardInterfaceSubslotNumber => 0x8000;
  }
}
