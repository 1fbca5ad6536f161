namespace Syritia.SignalConnection
{
  /// <summary>
  /// The persisted form of a signal split into members of a narrower data type.
  /// </summary>
  public class SplitSignal
  {
  }
}
