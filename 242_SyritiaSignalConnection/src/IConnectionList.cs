using System.Collections.Generic;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// The connections of a project.
  /// </summary>
  public interface IConnectionList
  {
    IEnumerable<IConnection> AllConnections { get; }

    void AddConnection(IConnection connection);

    IList<IConnection> GetConnections(ConnectableSignal signal);

    /// <summary>The connections of a provider's signals: those from them, those to them, or both.</summary>
    IList<IConnection> GetConnections(ISignalProvider provider, ConnectionFilter filter);

    /// <summary>The connections from or to a provider's signals.</summary>
    IList<IConnection> GetConnections(ISignalProvider provider);

    void RemoveConnection(IConnection connection);
    /// <summary>The signal one end of a connection names (by its system name and its provider's).</summary>
    IIOSignal GetSignal(ConnectedSignal signal);

    /// <summary>Whether a signal has a connection.</summary>
    bool IsSignalConnected(ConnectableSignal signal);

    /// <summary>The number of connections from or to a signal.</summary>
    int ConnectionCount(ConnectableSignal signal);

    /// <summary>Removes the repeats of a connection (the same two signals joined more than once).</summary>
    void CleanDoubleConnections();
  }
}
