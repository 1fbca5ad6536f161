namespace Syritia.SignalConnection
{
  /// <summary>
  /// How a connectable signal is made up from the signals of its provider.
  /// </summary>
  public enum SignalKind
  {
    Single,
    Group,
    MultiSignal,
    Original,
    Array,
    Concatenated,
    SplitMember,
    Variable,
    Virtual,
    SingleChannel,
    SingleSignal = Single,
    SignalCollection = MultiSignal,
    // Names used by the XML generation: a structure of signals, a plain signal, one bit of a split signal, a bus signal.
    Structure = 100,
    Normal = 101,
    Bit = 102,
    BusSignal = 103,
  }
}
