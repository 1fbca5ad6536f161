using System;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Online
{
    /// <summary>
    /// The online connection manager is responsible for administratoring online connections
    /// between simulations which realize real robot controllers and the controller system.
    /// </summary>
    public interface IOnlineConnectionManager
    {
        /// <summary>
        /// Occurs when new connections were added or an established connection was removed.
        /// </summary>
        event EventHandler ConnectionsChanged;

        /// <summary>
        /// Gets a list of all managed instances that implement
        /// the <see cref="IOnlineConnectionHandler"/> interface.
        /// </summary>
        IReadOnlyCollection<IOnlineConnectionHandler> Connections { get; }

        /// <summary>
        /// Gets the <see cref="IOnlineConnectionHandler"/> that is bound to the component.
        /// </summary>
        /// <param name="component">The simulation component whose online connection handler instance
        /// should be returned.
        /// </param>
        /// <returns>The associated online connection handler instance that is bound to the component;
        /// otherwise null.</returns>
        IOnlineConnectionHandler GetConnectionHandler(ISimComponent component);
    }
}
