namespace Syritia.SignalConnection
{
  /// <summary>
  /// One end of a connection: a signal named by its system name and the system name of its provider.
  /// </summary>
  public class ConnectedSignal
  {
    public ConnectedSignal(string signalSystemName, string signalProviderSystemName, string displayPath)
    {
      SignalSystemName = signalSystemName;
      SignalProviderSystemName = signalProviderSystemName;
      DisplayPath = displayPath;
    }

    public string SignalSystemName { get; }

    public string SignalProviderSystemName { get; }

    public string DisplayPath { get; }
  }
}
