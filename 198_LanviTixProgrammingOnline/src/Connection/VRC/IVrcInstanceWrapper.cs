using TelveVo.Rrs2;

namespace LanviTix.Programming.Online.Connection.VRC
{
    /// <summary>
    /// Wraps one virtual controller instance. Its events report the instance lifecycle of creation,
    /// boot and connection, then joint and output changes. Consumers should check State before
    /// calling Boot, Connect or WriteSignalToController, because writing a signal can throw
    /// InvalidOperationException when the instance is not in a usable state. Dispose releases the
    /// wrapper, while DeleteInstance also removes the instance from the server.
    /// </summary>
    public interface IVrcInstanceWrapper : System.IDisposable
    {
        /// <summary>
        /// Occurs when [booted].
        /// </summary>
        event System.EventHandler<InstanceBootedEventArgs> Booted;

        /// <summary>
        /// Occurs when [connected].
        /// </summary>
        event System.EventHandler<InstanceConnectedEventArgs> Connected;

        /// <summary>
        /// Occurs when [created].
        /// </summary>
        event System.EventHandler<InstanceCreatedEventArgs> Created;

        /// <summary>
        /// Occurs when [joint values changed].
        /// </summary>
        event System.EventHandler<JointValuesChangedEventArgs> JointValuesChanged;

        /// <summary>
        /// Occurs when [output changed].
        /// </summary>
        event System.EventHandler<OuputChangedEventArgs> OutputChanged;

        /// <summary>
        /// Gets the state.
        /// </summary>
        InstanceState State {
            // Only a getter is exposed; the state changes through Boot, Connect and Disconnect.
            get;
        }

        /// <summary>
        /// Boots this instance.
        /// </summary>
        void Boot();

        /// <summary>
        /// Connects this instance.
        /// </summary>
        void Connect();

        /// <summary>
        /// Stops and deletes the instance from the VRC server
        /// </summary>
        void DeleteInstance();

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Gets the joints.
        /// </summary>
        /// <returns></returns>
        System.Collections.ObjectModel.ReadOnlyCollection<double> GetJointPositions();

        /// <summary>
        /// Sets the joint report interval.
        /// </summary>
        /// <param name="i">The i.</param>
        void SetJointReportInterval( int i );

        /// <summary>
        /// Sets the signal on the controller.
        /// </summary>
        /// <param name="signal">The input or output.</param>
        /// <exception cref="System.InvalidOperationException"> </exception>
        /// <exception cref="OnlineCommandException">Cannot set value of the signal.</exception>
        void WriteSignalToController( BelneVel.KrlController.Core.Signals.Signal signal );
    }
}
