using BelneVel.Krl2.Io;
using LanviTix.ProgrammingCore.Simulation;
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Online
{
    /// <summary>
    /// The online connection handler can be bound to a simulated controller to establish a serive based
    /// online connection between the simulation and the controller.
    /// </summary>
    public interface IOnlineConnectionHandler
    {
        /// <summary>
        /// Occurs when the online connection message changed.
        /// </summary>
        event EventHandler<OnlineConnectionMessageChangedEventArgs> MessageChanged;

        /// <summary>
        /// Occurs when the online connection state changed.
        /// </summary>
        event EventHandler<OnlineConnectionStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Gets the simulation component representing the controller related to the simulation.
        /// </summary>
        ISimComponent Component { get; }

        /// <summary>
        /// Gets the host name of the connected controller.
        /// </summary>
        string HostName { get; }

        /// <summary>
        /// Gets the the type of the interface which was used to configure the connection. Namely
        /// X11, X12, X21 or X66. The value is null if unknown.
        /// </summary>
        string InterfaceType { get; }

        /// <summary>
        /// Gets ip adress of the connected controller.
        /// </summary>
        string IpAddress { get; }

        /// <summary>
        /// Gets a value indicating how the simulation handles the connection.
        /// </summary>
        OnlineConnectionMode ConnectionMode { get; }

        /// <summary>
        /// Gets detailed information related to the current state.
        /// </summary>
        IOnlineConnectionMessage Message { get; }

        /// <summary>
        /// Gets the current connection state.
        /// </summary>
        OnlineConnectionState State { get; }

        /// <summary>
        /// Gets the currently available simulation operation context; otherwise null.
        /// </summary>
        ISimulationOperationContext OperationContext { get; }

        /// <summary>
        /// Gets an implementation of <see cref="IKrlFileSystem"/> which reads and writes data directly
        /// to the controller.
        /// </summary>
        /// <returns>An instance that realizes the IKrlFileSystem interface</returns>
        IKrlFileSystem GetKrlFileSystem();
    }
}
