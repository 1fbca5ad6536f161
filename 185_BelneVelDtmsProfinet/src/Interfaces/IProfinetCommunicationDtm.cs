/*
 * Communication DTM contract for PROFINET. It exposes the communication channel, network adapter,
 * station name, topology lines and additional device info. It raises events when the device-stack
 * setting changes or a user interface is attached or detached. It creates a PnioBroker for a
 * device found online, and adds configuration and KPNX export.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Ethernet;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;

namespace BelneVel.Dtms.Profinet.Interfaces;

public interface IProfinetCommunicationDtm : ICommunicationDtmBase, INamedDeviceDtm,
    IExportsConfiguration, IKpnxExport
{
    /// <summary>
    /// Carries the new UseDeviceStack value.
    /// </summary>
    event EventHandler<bool> UseDeviceStackChanged;
    event EventHandler<DtmUserInterfaceEventArgs> UserInterfaceAttached;
    event EventHandler<DtmUserInterfaceEventArgs> UserInterfaceDetached;

    List<AdditionalDeviceInfo> AdditionalDeviceInfo { get; }
    List<TopologyLine> TopologyLines { get; }
    IProfinetCommunicationChannel CommunicationChannel { get; }
    INetworkAdapter NetworkAdapter { get; }
    string StationName { get; }
    bool UseDeviceStack { get; }

    PnioBroker CreateBroker(ProfinetOnlineDeviceInformation onlineDeviceInformation);

    void SaveDummyTopologyInfo();
}
