/*
 * PROFINET flavour of an FDT communication channel that exposes the channel's device DTMs as a
 * read-only collection and hands out an IDcpClient.
 */
using System.Collections.Generic;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Topology.Interfaces;
using BelneVel.Dtms.Profinet.Network;

namespace BelneVel.Dtms.Profinet.Interfaces;

public interface IProfinetCommunicationChannel : ICommunicationChannelValidation, ICommunicationChannelBase, IFdtChannel,
    IOwnedByDtm
{
    IReadOnlyCollection<IProfinetDeviceDtm> Devices { get; }

    IDcpClient GetDcpClient();
}
