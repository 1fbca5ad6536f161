using System.Collections.Generic;

namespace Syritia.SignalConnection.Interfaces
{
  /// <summary>
  /// A signal provider that deals with the connections to its signals which validation found invalid (e.g. it
  /// connects them again to the signals that replaced the missing ones).
  /// </summary>
  public interface IInvalidConnectionResolver
  {
    /// <summary>
    /// Handles the invalid connections that end at the provider's signals.
    /// </summary>
    void HandleInvalidConnections(IEnumerable<IConnection> invalidConnections);
  }
}
