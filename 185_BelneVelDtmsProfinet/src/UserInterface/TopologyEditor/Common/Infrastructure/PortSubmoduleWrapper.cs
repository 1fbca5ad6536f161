/*
 * Adapts a configuration SubModule into an IPortSubmoduleWrapper, paired with a slot number and
 * subslot name given by the caller. Partner connections are read and written straight through on
 * the wrapped SubModule, so changes land on that shared object, and the subslot number is read
 * from it on each access.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  public class PortSubmoduleWrapper : IPortSubmoduleWrapper
  {
    private readonly SubModule submodule;

    public PortSubmoduleWrapper(SubModule submodule, ushort slotNumber, string subslotName)
    {
      this.submodule = submodule;
      this.SubslotName = subslotName;
      this.SlotNumber = slotNumber;
    }

    public List<PartnerConnection> PartnerConnections
    {
      get
      {
        return this.submodule.PartnerConnections;
      }

      set
      {
        this.submodule.PartnerConnections = value;
      }
    }

    public ushort SubslotNumber => this.submodule.subSlotNumber;

    public ushort SlotNumber { get; }

    public string SubslotName { get; }
  }
}
