namespace Syritia.SignalConnection
{
  /// <summary>
  /// A connection as it is stored in a connection list file (XML serialized).
  /// </summary>
  public class Connection : IConnection
  {
    public ConnectedSignal From { get; set; }

    public ConnectedSignal To { get; set; }

    public bool Error { get; set; }
  }
}
