// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Interface behaviour of a component that connects to exactly one other interface.</summary>
    public interface IOneToOneInterface : IBehavior
    {
        event EventHandler<InterfaceConnectPostEventArgs> Connected;

        event EventHandler<InterfaceConnectPostEventArgs> Disconnected;
    }
}
