// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System;

namespace TelveVo.Create3D
{
    /// <summary>A component interface with many connections.</summary>
    public partial interface IOneToManyInterface : ISimInterface
    {
        event EventHandler<InterfaceConnectPostEventArgs> Connected;

        event EventHandler<InterfaceConnectPostEventArgs> Disconnected;
    }
}
