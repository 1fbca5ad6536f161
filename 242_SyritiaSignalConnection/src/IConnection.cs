namespace Syritia.SignalConnection
{
  /// <summary>
  /// A connection from one signal to another.
  /// </summary>
  public interface IConnection
  {
    ConnectedSignal From { get; }

    ConnectedSignal To { get; }

    /// <summary>True when the last validation found the connection invalid.</summary>
    bool Error { get; }
  }
}
