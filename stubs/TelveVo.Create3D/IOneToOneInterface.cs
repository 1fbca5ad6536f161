// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>A component interface with one connection.</summary>
    public interface IOneToOneInterface : ISimInterface
    {
        bool Connect(ISimInterface other);

        event EventHandler<InterfaceConnectPostEventArgs> Connected;

        event EventHandler<InterfaceConnectPostEventArgs> Disconnected;
    }
}
