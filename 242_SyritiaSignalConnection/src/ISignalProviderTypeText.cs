namespace Syritia.SignalConnection
{
  /// <summary>
  /// A signal provider that names the type of its signals itself in the connection tool.
  /// </summary>
  public interface ISignalProviderTypeText
  {
    /// <summary>The type text of the signal; null for the tool's own text.</summary>
    string GetCustomTypeText(IIOSignal signal);
  }
}
