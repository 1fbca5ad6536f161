namespace Syritia.SignalConnection
{
  /// <summary>
  /// Side of the connection editor on which a signal provider is shown.
  /// </summary>
  public enum AdapterOrientation
  {
    Left,
    Right,
  }
}
