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
  }
}
