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

    /// <summary>The signal one end of a connection names (by its system name and its provider's).</summary>
    IIOSignal GetSignal(ConnectedSignal signal);
  }
}
