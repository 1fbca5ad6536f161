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
  }
}
