using LanviTix.ProgrammingCore.Online;
using BelneVel.KrlController.Core.Signals;
using BelneVel.OnlineServicesFacade;
using System;
using System.Collections.Generic;
using LanviTix.Programming.Online.Connection.ServiceHost;
using LanviTix.ProgrammingCore.Simulation;

namespace LanviTix.Programming.Online
{
    /// <summary>Provides a connection to the target controller and access to controller variables.</summary>
    public interface IControllerConnector : IDisposable
    {
        /// <summary>Occurs when the axis type of the target robot changed.</summary>
        event EventHandler<VariablesChangedEventArgs> AxisTypeChanged;

        /// <summary>Occurs when a online connection message gets changed.</summary>
        event EventHandler<OnlineConnectionMessageChangedEventArgs> MessageChanged;

        /// <summary>Occurs when an Output changed state.</summary>
        event EventHandler<OnlineSignalEventArgs> OutputChanged;

        /// <summary>Occurs when the position of the robot changed.</summary>
        event EventHandler<OnlineRobotPositionChangedEventArgs> PositionChanged;

        /// <summary>Occurs when the connection has a new state.</summary>
        event EventHandler<OnlineConnectionEventArgs> StateChanged;

        /// <summary>Gets the binary inputs.</summary>
        List<Signal> BinaryInput { get; }

        /// <summary>Gets the binary outputs.</summary>
        List<Signal> BinaryOutput { get; }

        /// <summary>Gets a value indicating whether the robot position can be updated.</summary>
        bool CanUpdatePosition { get; }

        /// <summary>Gets the state of the online connection.</summary>
        OnlineConnectionState ConnectionState { get; }

        /// <summary>Gets the file access.</summary>
        /// <value>The file access.</value>
        IFileAccess FileAccess { get; }

        /// <summary>
        /// Gets or sets the host name or the ip address of the virtual robot controller.
        /// </summary>
        /// <value>The host name or the ip address of the virtual robot controller.</value>
        string HostName { get; set; }

        /// <summary>Gets the interface type of the robot, f.e. Option KSS 8.3.</summary>
        string InterfaceType { get; }

        /// <summary>Gets a value indicating whether the connection targets a simulation controller.</summary>
        /// <value>
        ///  Reports true until the connector is connected. Once connected the value always indicates if
        ///  the controller has been signed for simulation or not.
        /// </value>
        bool? IsSimulationEnvironment { get; }

        /// <summary>Gets the current robot joint values.</summary>
        IEnumerable<double> JointValues { get; }

        /// <summary>Gets the last online connection message.</summary>
        IOnlineConnectionMessage Message { get; }

        /// <summary>Gets the message window facade.</summary>
        IRuntimeMessageWindowFacade Messages { get; }

        /// <summary>Gets the controller runtime.</summary>
        IControllerRuntime Runtime { get; }

        /// <summary>Gets or sets a value indicating whether the IO-signals are outdated. Is true after a program stop.</summary>
        bool SignalsOutdated { get; set; }

        /// <summary>Gets the name of the controller.</summary>
        string TargetController { get; }

        /// <summary>Gets the variable watcher.</summary>
        IVariableWatcher VariableWatcher { get; }

        /// <summary>
        /// Gets OperationContext which participates in simulation cycles as a special interface
        /// </summary>
        ISimulationOperationContext OperationContext { get; }

        /// <summary>Checks whether a connection can be established..</summary>
        /// <returns><c>true</c> if a connection can be established; otherwise, <c>false</c>.</returns>
        bool CanConnect();

        /// <summary>Checks whether a connection can be closed.</summary>
        /// <returns><c>true</c> if a connection can be closed; otherwise, <c>false</c>.</returns>
        bool CanDisconnect();

        /// <summary>Establishes a connection to the controller.</summary>
        void Connect();

        /// <summary>Closes the connection to the controller.</summary>
        void Disconnect();

        /// <summary>Gets the types of the axes.</summary>
        /// <returns>A list of axis types. The list is empty if the variable cannot be read.</returns>
        int[] GetAxisTypes();

        /// <summary>Gets the value of a KRL input.</summary>
        /// <param name="index">The index of the KRL input, starting with <c>1</c>.</param>
        /// <returns><c>true</c> if the input is set; otherwise, <c>false</c>.</returns>
        bool GetInputValue(int index);

        /// <summary>Gets the value of a KRL output.</summary>
        /// <param name="index">The index of the KRL output, starting with <c>1</c>.</param>
        /// <returns><c>true</c> if the output is set; otherwise, <c>false</c>.</returns>
        bool GetOutputValue(int index);

        /// <summary>Refreshes the position of the robot, the flange transformation, the current tool and base.</summary>
        void Refresh();

        /// <summary>Refreshes the I/O signals, the axis values and variables.</summary>
        void RefreshIOs();

        /// <summary>Sets the physical value of a signal on the controller.</summary>
        /// <param name="signal">The signal.</param>
        /// <exception cref="LanviTix.Programming.Online.OnlineCommandException">Write signal to the controller was not successful.</exception>
        void WriteSignal(Signal signal);
    }
}
