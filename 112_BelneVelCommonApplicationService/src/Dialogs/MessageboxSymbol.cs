using System;

namespace BelneVel.Common.ApplicationServices.Dialogs {
  /// <summary>
  /// Enum used with the <see cref="IMessageDialog"/> interface to identify a possible
  /// image to display in the message box.
  /// </summary>
  public enum MessageBoxSymbol {
    /// <summary>
    /// Not a flags enum, so exactly one symbol is chosen per message box.
    /// </summary>
    None = 0,
    Information = 1,
    Question = 2,
    Warning = 3,
    Error = 4,
    Application = 5,
    Busy = 6,
    // Symbols of the trace analysis (016): stop and critical are values of their own, Info is Information.
    Stop = 7,
    Critical = 8,
    Info = Information
  }
}
