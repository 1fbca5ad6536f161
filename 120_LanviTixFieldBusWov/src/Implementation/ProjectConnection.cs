using Syritia.SignalConnection;
using LanviTix.FieldBus.Wov.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <inheritdoc />
  /// <summary>
  ///   simple connection between 2 signals
  /// </summary>
  public class ProjectConnection : IProjectConnection
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="ProjectConnection" /> class.
    /// </summary>
    /// <param name="signalConnectionService">The signal connection service (used to determine which signal is left or right).</param>
    /// <param name="connection">The connection (it is assumed that the 'from' connection is KRC (left) and the 'to' signal is a FDT (right)).</param>
    public ProjectConnection(ISignalConnectionService signalConnectionService, IConnection connection)
    {
      // Original keeps the connection as given, while SignalA and SignalB follow the order
      // produced by SortedConnection.
      Original = connection;
      var sortedConnection = new SortedConnection(signalConnectionService, connection);
      // Both sides are built without a tree item, so OriginalName falls back to the wrapped
      // signal's own name.
      SignalA = new ProjectConnectionSignal(null, sortedConnection.FirstSignal, signalConnectionService);
      SignalB = new ProjectConnectionSignal(null, sortedConnection.LastSignal, signalConnectionService);
    }

    /// <inheritdoc cref="IConnection.Disconnectable" />
    public bool Disconnectable => true;

    /// <inheritdoc cref="IConnection.SignalA" />
    public LanviTix.FieldBus.Interfaces.ISignal SignalA { get; }

    /// <inheritdoc cref="IConnection.SignalB" />
    public LanviTix.FieldBus.Interfaces.ISignal SignalB { get; }

    /// <inheritdoc cref="IConnection.SimComponentA" />
    public ISimComponent SimComponentA => null;

    /// <inheritdoc cref="IConnection.SimComponentB" />
    public ISimComponent SimComponentB => null;

    /// <inheritdoc cref="IConnection.Original" />
    public IConnection Original { get; }
  }
}
