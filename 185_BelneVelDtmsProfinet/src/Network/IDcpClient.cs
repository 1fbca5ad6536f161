/*
 * Disposable client for DCP operations. Scan returns a read-only collection of online devices, and
 * Reserve and Release are separate calls, with Release returning a bool. The per-device calls name
 * their target by physical address: Name, SetIpSettings and ResetToFactoryDefaults return a
 * DcpResponse, while Signal returns a bool.
 */
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.NetworkInformation;

namespace BelneVel.Dtms.Profinet.Network
{
    public interface IDcpClient : IDisposable
    {
        ReadOnlyCollection<ProfinetOnlineDeviceInformation> Scan();

        void Reserve();

        bool Release();

        DcpResponse Name(PhysicalAddress devicePhysicalAddress, ITopologyNameOfStation deviceEditName);

        DcpResponse SetIpSettings(PhysicalAddress devicePhysicalAddress, IPAddress ip, IPAddress subnet, IPAddress gateway);

        DcpResponse ResetToFactoryDefaults(PhysicalAddress devicePhysicalAddress);

        bool Signal(PhysicalAddress devicePhysicalAddress);
    }

}
