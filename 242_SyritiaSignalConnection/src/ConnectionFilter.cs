namespace Syritia.SignalConnection
{
  /// <summary>
  /// Which connections of a signal provider are asked for: those whose source is one of its signals, those whose
  /// target is, or both.
  /// </summary>
  public enum ConnectionFilter
  {
    All,
    OnlyFrom,
    OnlyTo,
  }
}
