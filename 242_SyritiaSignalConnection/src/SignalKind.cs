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
    // Names used by the XML generation: a structure of signals (a group), a plain signal, one bit of a split signal,
    // and a bus signal.
    Structure = Group,
    Normal = Single,
    Bit = SplitMember,
    BusSignal = 103,
  }
}
