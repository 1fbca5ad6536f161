namespace Syritia.SignalConnection
{
  /// <summary>
  /// A pair of connected signals as the connection controls list them.
  /// </summary>
  public class ConnectedItem
  {
    public ConnectableSignal ItemSource { get; set; }

    public ConnectableSignal ItemDestination { get; set; }
  }
}
