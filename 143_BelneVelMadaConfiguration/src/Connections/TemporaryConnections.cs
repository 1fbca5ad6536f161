/*
 * Stages edits to a controller's interface connections: each entry wraps a connection with a state
 * of Unchanged, ToAdd or ToDelete, and the controller is changed only by CommitChanges. The
 * members support a flow of snapshotting with GetExistingConnections, marking with
 * MarkNoneUserDefinedForDelete, reviving or adding with CreateConnection, then committing. A
 * dictionary keyed by ConnectionId, fed alongside the list, indexes lookups; the queries then
 * filter by endpoint, role and state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Connections
{
  public class TemporaryConnections
  {
    [NotNull]
    private readonly IList<TemporaryConnection> connections;

    [NotNull]
    private readonly IList<TemporaryConnection> readOnlyConnections;

    /// <summary>
    /// Keyed by ConnectionId; each bucket keeps entries in insertion order.
    /// </summary>
    [NotNull]
    private readonly Dictionary<string, List<TemporaryConnection>> hashedConnections;

    /// <summary>
    /// The list passed in is kept, not copied, and wrapped read-only; new entries go through
    /// AddConnection so the list and the index grow together.
    /// </summary>
    public TemporaryConnections(IList<TemporaryConnection> connections)
    {
      this.connections = connections;
      readOnlyConnections = new ReadOnlyCollection
        <TemporaryConnection>(connections);
      hashedConnections = new Dictionary<string, List<TemporaryConnection>>(connections.Count);

      foreach (TemporaryConnection connection in connections)
      {
        AddToHashed(connection);
      }
    }

    [NotNull]
    public IList<TemporaryConnection> Connections
    {
      get { return readOnlyConnections; }
    }

    /// <summary>
    /// Each count is recomputed by a full scan on every read.
    /// </summary>
    public int AddedCount
    {
      get
      {
        return connections.Count(
          c => c.State == TemporaryConnectionState.ToAdd);
      }
    }

    public int DeletedCount
    {
      get
      {
        return connections.Count(
          c => c.State == TemporaryConnectionState.ToDelete);
      }
    }

    public int UnchangedCount
    {
      get
      {
        return connections.Count(
          c => c.State == TemporaryConnectionState.Unchanged);
      }
    }

    /// <summary>
    /// Only the IInterfaceConnection entries of controller.Connections are staged, all as
    /// Unchanged; the capacity uses the total count even though some entries may be skipped.
    /// </summary>
    public static TemporaryConnections GetExistingConnections(
      IDeviceController controller)
    {
      var connections = new List<TemporaryConnection>(
        controller.Connections.Count);

      IEnumerable<IInterfaceConnection> interfaceConnections =
        controller.Connections.OfType<IInterfaceConnection>();

      foreach (IInterfaceConnection real in interfaceConnections)
      {
        var tc = new TemporaryConnection(real,
          TemporaryConnectionState.Unchanged);

        connections.Add(tc);
      }

      return new TemporaryConnections(connections);
    }

    /// <summary>
    /// Entries in any state are checked, including ones staged ToAdd; a missing source or sink also
    /// marks an entry for deletion.
    /// </summary>
    public void MarkNoneUserDefinedForDelete()
    {
      foreach (TemporaryConnection connection in connections)
      {
        if (!connection.Connection.IsUserDefined ||
          connection.Connection.Source == null ||
          connection.Connection.Sink == null)
        {
          connection.State = TemporaryConnectionState.ToDelete;
        }
      }
    }

    public IEnumerable<TemporaryConnection> GetConnectionsFor(
      string connectionId)
    {
      List<TemporaryConnection> tcs;
      if (!hashedConnections.TryGetValue(connectionId, out tcs))
      {
        // An unknown id yields an empty list, never null; a known id returns the internal bucket
        // itself.
        return new List<TemporaryConnection>(0);
      }

      return tcs;
    }

    public IEnumerable<TemporaryConnection> GetConnectionsFor(
      string connectionId, INamedDomainObject sinkOrSource)
    {
      // == on these interface types compares references, so the item must be the very same object
      // as an endpoint.
      return GetConnectionsFor(connectionId).Where(tc =>
        tc.Connection.Sink == sinkOrSource ||
          tc.Connection.Source == sinkOrSource);
    }

    public IEnumerable<TemporaryConnection> GetConnectionsFor(
      string connectionId,
      ConnectionRole role, INamedDomainObject domainObject)
    {
      // Any role other than Sink is treated as Source.
      if (role == ConnectionRole.Sink)
      {
        return GetConnectionsForSink(domainObject, connectionId);
      }

      return GetConnectionsForSource(domainObject, connectionId);
    }

    public IEnumerable<TO> GetConnectionOpposites<TO>(string connectionId,
      INamedDomainObject domainObject) where TO : class, INamedDomainObject
    {
      // The HashSet makes each opposite yielded once even when several channels connect it;
      // results are produced lazily.
      var handled = new HashSet<TO>();

      IEnumerable<TemporaryConnection> tcs =
        GetConnectionsFor(connectionId, domainObject)
          .Where(c => c.State != TemporaryConnectionState.ToDelete);

      foreach (TemporaryConnection tc in tcs)
      {
        // The sink is tried first: when both ends are of type TO, the sink is returned even if it
        // is domainObject itself.
        var opposite = (tc.Connection.Sink as TO) ?? (tc.Connection.Source as TO);
        if (opposite != null && !handled.Contains(opposite))
        {
          handled.Add(opposite);
          yield return opposite;
        }
      }
    }

    public IEnumerable<TO> GetConnectionOpposites<TO>(string connectionId,
      INamedDomainObject domainObject, ConnectionRole oppositeRole)
      where TO : class, INamedDomainObject
    {
      var handled = new HashSet<TO>();

      // Connections are filtered with the role that ConnectionHelper.Invert gives for
      // oppositeRole, and the opposite end is then read according to oppositeRole.
      IEnumerable<TemporaryConnection> tcs =
        GetConnectionsFor(connectionId, ConnectionHelper.Invert(oppositeRole),
          domainObject)
          .Where(c => c.State != TemporaryConnectionState.ToDelete);

      foreach (TemporaryConnection tc in tcs)
      {
        TO opposite = oppositeRole == ConnectionRole.Sink
          ? tc.Connection.Sink as TO
          : tc.Connection.Source as TO;
        if (opposite != null && !handled.Contains(opposite))
        {
          handled.Add(opposite);
          yield return opposite;
        }
      }
    }

    [CanBeNull]
    public TemporaryConnection GetConnectionFor(
      INamedDomainObject source, int sourceChannelIndex,
      INamedDomainObject sink, int sinkChannelIndex, string connectionId)
    {
      // A match needs the same id, both endpoints by reference and both channel indices; the first
      // match in bucket order wins.
      return GetConnectionsFor(connectionId).FirstOrDefault(i =>
        i.Connection.Source == source &&
          i.Connection.SourceChannelIndex == sourceChannelIndex &&
          i.Connection.Sink == sink &&
          i.Connection.SinkChannelIndex == sinkChannelIndex);
    }

    public bool HasExistingNotDeletedConnections(INamedDomainObject item,
      string connectionId)
    {
      // Entries staged for deletion are ignored, so an Unchanged or ToAdd entry counts.
      return
        GetConnectionsFor(connectionId, item).Any(
          tc => tc.State != TemporaryConnectionState.ToDelete);
    }

    public bool HasExistingUserDefinedConnections(ConnectionRole role,
      INamedDomainObject domainObject, string connectionId)
    {
      return
        GetConnectionsFor(connectionId, role, domainObject).Any(
          tc => tc.Connection.IsUserDefined);
    }

    [CanBeNull]
    public TemporaryConnection GetFirstExistingUserDefinedConnection(
      ConnectionRole role, INamedDomainObject domainObject,
        string connectionId)
    {
      // SingleOrDefault returns null when nothing matches and throws InvalidOperationException
      // when more than one user-defined connection matches.
      return
        GetConnectionsFor(connectionId, role, domainObject).SingleOrDefault(
          tc => tc.Connection.IsUserDefined);
    }

    public bool IsUserDefinedConnected(INamedDomainObject domainObject,
      [NotNull]ConnectionDescriptor connection)
    {
      // No state filter applies here, so entries staged for deletion still count.
      return HasExistingUserDefinedConnections(connection.ConnectionRole,
        domainObject, connection.ConnectionId);
    }

    /// <summary>
    /// Reuses a matching staged connection: one marked for deletion is revived as Unchanged, one
    /// staged to add stays so; otherwise stages a new, enabled, not user defined connection.
    /// </summary>
    public void CreateConnection(INamedDomainObject source,
      int sourceChannelIndex, INamedDomainObject sink, int sinkChannelIndex,
      string connectionId)
    {
      TemporaryConnection tempConnection = GetConnectionFor(
        source, sourceChannelIndex, sink, sinkChannelIndex, connectionId);

      if (tempConnection != null)
      {
        // ToAdd and Unchanged matches are left as they are, so repeated calls never stage
        // duplicates.
        if (tempConnection.State == TemporaryConnectionState.ToDelete)
        {
          tempConnection.State = TemporaryConnectionState.Unchanged;
        }
      }
      else
      {
        var connection = new TemporaryInterfaceConnection();

        connection.Source = source;
        connection.Sink = sink;
        connection.ConnectionId = connectionId;
        connection.IsUserDefined = false;
        connection.IsEnabled = true;
        connection.SourceChannelIndex = sourceChannelIndex;
        connection.SinkChannelIndex = sinkChannelIndex;

        // Going through AddConnection makes the entry both listed and indexed under its
        // ConnectionId.
        AddConnection(
          connection);
      }
    }

    public override string ToString()
    {
      return
        string.Format(
          "Connections: {0}, AddedCount: {1}, DeletedCount: {2}, UnchangedCount: {3}",
          Connections.Count, AddedCount, DeletedCount, UnchangedCount);
    }

    public void CommitChanges(IDeviceController controller,
      IConnectionCreator<IInterfaceConnection> connectionCreator)
    {
      // Changes are applied directly to the controller's live collection, in entry order;
      // Unchanged entries are not touched.
      var list = controller.Connections;

      foreach (TemporaryConnection connection in Connections)
      {
        switch (connection.State)
        {
          case TemporaryConnectionState.ToDelete:
            list.Remove(connection.Connection);

            break;
          case TemporaryConnectionState.ToAdd:

            // The staged object itself is not added; connectionCreator makes the real connection,
            // and the staged flags and channel indices are copied onto it.
            IInterfaceConnection c = connectionCreator.CreateConnection(
              connection.Connection.Source, connection.Connection.Sink,
              connection.Connection.ConnectionId);

            c.IsUserDefined = connection.Connection.IsUserDefined;
            c.IsEnabled = connection.Connection.IsEnabled;
            c.SourceChannelIndex = connection.Connection.SourceChannelIndex;
            c.SinkChannelIndex = connection.Connection.SinkChannelIndex;

            list.Add(c);

            break;
        }
      }
    }

    private void AddConnection(IInterfaceConnection interfaceConnection)
    {
      var tc = new TemporaryConnection(interfaceConnection,
        TemporaryConnectionState.ToAdd);

      connections.Add(tc);

      AddToHashed(tc);
    }

    private IEnumerable<TemporaryConnection> GetConnectionsForSink(
      INamedDomainObject sink, string connectionId)
    {
      return GetConnectionsFor(connectionId).Where(tc =>
        tc.Connection.Sink == sink);
    }

    private IEnumerable<TemporaryConnection> GetConnectionsForSource(
      INamedDomainObject source, string connectionId)
    {
      return GetConnectionsFor(connectionId).Where(tc =>
        tc.Connection.Source == source);
    }

    /// <summary>
    /// A bucket is created on the first entry for an id.
    /// </summary>
    private void AddToHashed(TemporaryConnection tc)
    {
      List<TemporaryConnection> value;
      if (hashedConnections.TryGetValue(tc.Connection.ConnectionId, out value))
      {
        value.Add(tc);
      }
      else
      {
        hashedConnections.Add(tc.Connection.ConnectionId,
          new List<TemporaryConnection> { tc });
      }
    }
  }
}
