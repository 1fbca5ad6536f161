using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using System;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// This interface notifies about ports connection changes.
    /// </summary>
    public interface INotifyPortsConnectionChanged
    {
        /// <summary>
        /// Is raised if at least one port has been connected.
        /// </summary>
        event EventHandler<PortsConnectionChangedEventArgs> PortsConnected;

        /// <summary>
        /// Is raised if at least one port has been disconnected.
        /// </summary>
        event EventHandler<PortsConnectionChangedEventArgs> PortsDisconnected;
    }
}
