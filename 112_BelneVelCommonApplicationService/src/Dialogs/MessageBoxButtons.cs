namespace BelneVel.Common.ApplicationServices.Dialogs {
  /// <summary>
  /// Enum used with the <see cref="IMessageDialog"/> interface comprising a similar set
  /// of constants as <see cref="System.Windows.MessageBoxButton"/> but this time defined
  /// by using a flag indicators.
  /// </summary>
  [System.Flags]
  public enum MessageBoxButtons {
    /// <summary>
    /// Each value is a single bit so buttons combine, e.g. Yes | No | Cancel = 0x0E.
    /// </summary>
    None = 0,
    Ok = 0x01,
    Yes = 0x02,
    No = 0x04,
    Cancel = 0x08,
    OK = Ok,
    OKCancel = Ok | Cancel,
    YesNo = Yes | No,
    YesNoCancel = Yes | No | Cancel,
    // Name used by the trace analysis (016).
    OkCancel = OKCancel,
  }
}
