namespace Syritia.SignalConnection
{
  /// <summary>
  /// Service holding the signal providers and the connections between their signals.
  /// </summary>
  public interface ISignalConnectionService
  {
    IConnectionList Connections { get; }

    /// <summary>Returns null when no provider has that system name.</summary>
    ISignalProvider GetSignalProvider(string signalProviderSystemName);

    /// <summary>Returns null when the provider holds no such signal.</summary>
    ConnectableSignal GetConnectableSignal(string signalSystemName, string signalProviderSystemName);

    /// <summary>Number of signals of type <paramref name="splitType"/> a signal of type <paramref name="dataType"/> splits into.</summary>
    int GetSplitCount(IecType dataType, IecType splitType);
  }
}
