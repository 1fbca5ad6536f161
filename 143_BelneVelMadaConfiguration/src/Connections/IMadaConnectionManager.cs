using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    ///     Keeps track of all connections within the MaDa configuration based on a given <see cref="IKinematicMachine" />.
    /// </summary>
    public interface IMadaConnectionManager
    {
        #region Events

        /// <summary>
        ///     Will be raised when the default connections are refreshed.
        /// </summary>
        event EventHandler ConnectionsRefreshed;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the current connection errors.
        /// </summary>
        ICollection<ConnectionError> ConnectionErros { get; }

        /// <summary>
        ///     Gets the current <see cref="IDeviceController" /> for which connections are managed.
        /// </summary>
        IDeviceController Controller { get; }

        #endregion

        #region Methods

        /// <summary>
        ///     Checks whether a connection between a source and a sink is possible.
        /// </summary>
        /// <param name="source">The source to evaluate.</param>
        /// <param name="sink">The sink to evaluate.</param>
        /// <returns><c>True</c> if a connection can be established, otherwise <c>false</c>.</returns>
        bool CanConnect(Connector source, Connector sink);

        /// <summary>
        ///     Checks whether a connection between a source and a sink is possible for multiple objects.
        /// </summary>
        /// <param name="sources">The sources to evaluate.</param>
        /// <param name="sinks">The sinks to evaluate.</param>
        /// <returns><c>True</c> if connections can be established, otherwise <c>false</c>.</returns>
        bool CanConnect(IList<Connector> sources, IList<Connector> sinks);

        /// <summary>
        ///     Creates a connection between a given <paramref name="source" /> and a given <paramref name="sink" />.
        /// </summary>
        /// <remarks>
        ///     The parameters <paramref name="source" /> and <paramref name="sink" /> may be swapped, if this
        ///     results in a valid connection.
        /// </remarks>
        /// <param name="source">The source to connect.</param>
        /// <param name="sink">The sink to connect.</param>
        /// <returns>A valid <see cref="Connection" /> if a connection could be established, or <c>null</c>, if not.</returns>
        Connection Connect(Connector source, Connector sink);

        /// <summary>
        ///     Creates multiple connections.
        /// </summary>
        /// <param name="sources">A collection of sources.</param>
        /// <param name="sinks">A collection of sinks.</param>
        /// <returns>A collection of all created connections.</returns>
        IList<Connection> Connect(IList<Connector> sources, IList<Connector> sinks);

        /// <summary>
        ///     Disconnects two connectors.
        /// </summary>
        /// <param name="first">The first connector.</param>
        /// <param name="second">The second connector.</param>
        void Disconnect(Connector first, Connector second);

        /// <summary>
        ///     Disconnects a given connection.
        /// </summary>
        /// <param name="connection">The connection to disconnect.</param>
        void Disconnect(Connection connection);

        /// <summary>
        ///     Finds a connection between a given source and sink.
        /// </summary>
        /// <param name="source">The source connector.</param>
        /// <param name="sink">The sink connector.</param>
        /// <returns>A valid <see cref="Connection" /> if a connection could be found, or <c>null</c>, if not.</returns>
        Connection FindConnection(Connector source, Connector sink);

        /// <summary>
        ///     Gets a list of all current connections.
        /// </summary>
        /// <returns>A collection of connections.</returns>
        IList<Connection> GetConnections();

        /// <summary>
        ///     Gets all connectors for a given root object.
        /// </summary>
        /// <param name="rootObject">The root object to get connectors for.</param>
        /// <returns>A list of connectors.</returns>
        IList<Connector> GetConnectors(INamedDomainObject rootObject);

        /// <summary>
        ///     Refreshs all default connections.
        /// </summary>
        void RefreshDefaultConnections();

        /// <summary>
        ///     Refreshs all default connections, and raises an event for a given reason.
        /// </summary>
        /// <param name="reason">The reason to refresh when it raises an event.</param>
        void RefreshDefaultConnections(string reason);

        /// <summary>
        ///     Refreshs all connections’ error sates.
        /// </summary>
        void RefreshErrors();

        /// <summary>
        ///     Removes all connections whose source and the sink are the same physical object.
        /// </summary>
        /// <remarks>
        ///     This method is used to remove buggy connections, which basically come up when a node is moved between two drives,
        ///     or two drives are switched.
        /// </remarks>
        void RemoveInvalidConnections();

        #endregion
    }
}
