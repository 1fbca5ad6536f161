// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised after an interface of a component was connected to or disconnected from another.</summary>
    public class InterfaceConnectPostEventArgs : EventArgs
    {
        public InterfaceConnectPostEventArgs(ISimInterface otherInterface)
        {
            OtherInterface = otherInterface;
        }

        public ISimInterface OtherInterface { get; }
    }
}
