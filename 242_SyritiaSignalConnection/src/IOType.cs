using System;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// Direction of a signal; tree items combine SignalIn and SignalOut for the directions they hold.
  /// </summary>
  [Flags]
  public enum IOType
  {
    None = 0,
    SignalIn = 1,
    Input = SignalIn,
    SignalOut = 2,
    Output = SignalOut,
    InputOutput = SignalIn | SignalOut,
    Unknown = 4,
    Undefined = None,
    In = SignalIn,
    Out = SignalOut,
    InOut = InputOutput,
    // A signal without a direction (the XML generation's helper signals).
    Invalid = 8,
    IN = In,
    OUT = Out,
    NONE = None,
    // Names of the KRC I/O adapter: the signal directions, all of them, no direction, and the group and
    // fieldbus nodes of the signal tree.
    InputSignal = SignalIn,
    OutputSignal = SignalOut,
    All = InputOutput,
    Undef = None,
    Group = 16,
    Fieldbus = 32,
    // Names of the I/O mapping window (012): the directions, no direction, and a signal internal to its provider.
    IOInput = SignalIn,
    IOOutput = SignalOut,
    IONotSpecified = None,
    Unspecified = None,
    Internal = 64,
  }
}
