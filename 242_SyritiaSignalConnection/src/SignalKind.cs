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
    Virtual = 8,
    SingleChannel,
    SingleSignal = Single,
    SignalCollection = MultiSignal,
    // Names used by the XML generation: a structure of signals (a group), a plain signal, one bit of a split signal,
    // and a bus signal.
    Structure = Group,
    Normal = Single,
    Bit = SplitMember,
    // The name 069's bit width rule gives a plain signal (its width is that of its data type).
    Variable = Single,
    BusSignal = 103,
  }
}
