namespace Syritia.SignalConnection
{
  /// <summary>
  /// A signal offered by a signal provider.
  /// </summary>
  public interface IIOSignal
  {
    string Name { get; }

    string FullName { get; }

    string SignalProviderSystemName { get; }

    IecType DataType { get; }

    IOType IOType { get; }

    bool IsSafeSignal { get; }

    int UsedBitWidth { get; }

    /// <summary>The signal's description (comment) as its provider shows it.</summary>
    string Description { get; }
  }
}
