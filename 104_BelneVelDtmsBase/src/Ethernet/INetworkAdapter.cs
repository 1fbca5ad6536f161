/*
 * Abstracts a network adapter that can send and capture raw frames. Callers open it, send frames
 * as byte arrays and receive frames through the PacketReceived event. Monitor flags and an
 * EtherType list set which traffic gets reported. Open, Close and Send each return a bool.
 */
using BelneVel.CoreUtil.Collections;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace BelneVel.Dtms.Base.Ethernet
{
    public interface INetworkAdapter
    {
        string Description { get; }
        string SystemName { get; }
        PhysicalAddress MacAddress { get; }
        bool IsOpen { get; }
        bool Open();
        bool Close();
        bool Send(byte[] data);
        event EventHandler<RawNetworkPacketReceivedEventArgs> PacketReceived;
        bool MonitorOutgoingPackets { get; set; }
        bool MonitorMulticasts { get; set; }
        bool MonitorForeignPackets { get; set; }
        IEnumerable<EtherType> EtherTypesToMonitor { get; set; }
        INetworkAddress[] Addresses { get; }
    }
}
