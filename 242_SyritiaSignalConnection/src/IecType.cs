namespace Syritia.SignalConnection
{
  /// <summary>
  /// IEC 61131 data type of a connectable signal.
  /// </summary>
  public enum IecType
  {
    Unknown,
  }
}
