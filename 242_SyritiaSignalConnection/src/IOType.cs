using System;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// Direction of a signal; tree items combine SignalIn and SignalOut for the directions they hold.
  /// </summary>
  /// <remarks>
  /// Declared in rising value order with one name for no direction: Mono's ToString() of a flags value then
  /// gives the name declared last for it (Input, Output, InputOutput), which callers look for in signal names.
  /// </remarks>
  [Flags]
  public enum IOType
  {
    None = 0,
    SignalIn = 1,
    In = SignalIn,
    IN = In,
    // Names of the KRC I/O adapter and of the I/O mapping window (012).
    InputSignal = SignalIn,
    IOInput = SignalIn,
    Input = SignalIn,
    SignalOut = 2,
    Out = SignalOut,
    OUT = Out,
    OutputSignal = SignalOut,
    IOOutput = SignalOut,
    Output = SignalOut,
    InOut = SignalIn | SignalOut,
    // The KRC I/O adapter's name for all directions.
    All = InOut,
    InputOutput = InOut,
    Unknown = 4,
    // A signal without a direction (the XML generation's helper signals).
    Invalid = 8,
    // The group and fieldbus nodes of the KRC I/O adapter's signal tree.
    Group = 16,
    Fieldbus = 32,
    // A signal internal to its provider (012).
    Internal = 64,
    // 012's sorting by direction puts a direction its version reports as unspecified with the signals of no
    // direction; no provider of this build reports one.
    Unspecified = 128,
  }
}
