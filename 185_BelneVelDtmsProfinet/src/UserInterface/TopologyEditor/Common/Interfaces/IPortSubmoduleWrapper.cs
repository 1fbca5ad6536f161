/*
 * A port submodule seen through its slot number, subslot number and subslot name, with a settable
 * list of partner connections.
 */
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface IPortSubmoduleWrapper
    {
        List<PartnerConnection> PartnerConnections { get; set; }

        ushort SlotNumber { get; }

        string SubslotName { get; }

        ushort SubslotNumber { get; }
    }
}
