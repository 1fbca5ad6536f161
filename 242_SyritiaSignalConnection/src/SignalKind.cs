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
    // Names of the I/O mapping window (012): a plain (physical) signal, a group the tool made of several signals,
    // a member of a split signal, concatenated signals, a bus signal.
    Physical = Single,
    Grouped = Group,
    CombiningGroup = Group,
    Split = SplitMember,
    ConcatenatedSignal = Concatenated,
    Bus = BusSignal,
    // Kinds of the window's other providers that no provider of this build makes: a logical signal over an original
    // one (several may share it), a compact signal of several originals, a group read from an import, and the
    // operands and pins of a ladder diagram.
    Logical = 104,
    Compact,
    ImportedGroup,
    LdOperand,
    LdPin,
  }
}
