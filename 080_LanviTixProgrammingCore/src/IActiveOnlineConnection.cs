using LanviTix.ProgrammingCore.Online;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines an active online connection to a controller.
    /// </summary>
    public interface IActiveOnlineConnection
    {
        /// <summary>
        /// Gets the currently configured online connection mode.
        /// </summary>
        OnlineConnectionMode ConnectionMode { get; }
        /// <summary>
        /// Gets the currently configured online connection address.
        /// </summary>
        string Address { get; }
        /// <summary>
        /// Gets the currently configured controller IP.
        /// </summary>
        string Ip { get; }

        /// <summary>
        /// Gets an online connection handler according to the currently active settings.
        /// </summary>
        IOnlineConnectionHandler GetConnectionHandler();
    }
}
