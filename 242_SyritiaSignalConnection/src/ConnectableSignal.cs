using System.Collections.ObjectModel;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// A signal that can be connected; it stands for one original signal of a provider.
  /// </summary>
  public partial class ConnectableSignal
  {
    public ConnectableSignal(IIOSignal signal)
    {
      OriginalSignal = signal;
      OriginalSignals = new ReadOnlyCollection<IIOSignal>(new[] { signal });
      SignalKind = SignalKind.Single;
      SystemName = signal.FullName;
      DisplayName = signal.Name;
      SignalProviderSystemName = signal.SignalProviderSystemName;
      DataType = signal.DataType;
      IOType = signal.IOType;
    }

    public IIOSignal OriginalSignal { get; }

    public ReadOnlyCollection<IIOSignal> OriginalSignals { get; }

    public SignalKind SignalKind { get; }

    public string SystemName { get; }

    public string DisplayName { get; }

    public string SignalProviderSystemName { get; }

    public IecType DataType { get; }

    public IOType IOType { get; }

    /// <summary>
    /// The bit of the original signal at which this signal starts (a split member starts inside
    /// its original signal); 0 for a whole signal or a group.
    /// </summary>
    public int SplitStartBit { get; }
  }
}
