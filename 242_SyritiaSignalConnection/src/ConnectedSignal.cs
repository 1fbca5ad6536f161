namespace Syritia.SignalConnection
{
  /// <summary>
  /// One end of a connection: a signal named by its system name and the system name of its provider.
  /// </summary>
  public class ConnectedSignal
  {
    public ConnectedSignal()
    {
    }

    public ConnectedSignal(string signalSystemName, string signalProviderSystemName, string displayPath)
    {
      SignalSystemName = signalSystemName;
      SignalProviderSystemName = signalProviderSystemName;
      DisplayPath = displayPath;
    }

    public string SignalSystemName { get; set; }

    public string SignalProviderSystemName { get; set; }

    public string DisplayPath { get; set; }

    private string displayName;

    /// <summary>
    /// The name shown for this end in messages: the name set (the I/O mapping window sets a renamed signal's new
    /// name), else its display path, else its system name.
    /// </summary>
    public string DisplayName
    {
      get { return !string.IsNullOrEmpty(displayName) ? displayName : string.IsNullOrEmpty(DisplayPath) ? SignalSystemName : DisplayPath; }
      set { displayName = value; }
    }
  }
}
