namespace BelneVel.Dtms.Base.EventArgs {
  using System;
  using System.Globalization;

  /// <summary>
  /// Event argument that carries the culture information.
  /// </summary>
  public class CultureInfoEventArgs : EventArgs {
    /// <summary>
    /// Initializes a new instance of the <see cref="CultureInfoEventArgs"/> class.
    /// </summary>
    /// <param name="cultureInfo">
    /// The culture info.
    /// </param>
    public CultureInfoEventArgs(CultureInfo cultureInfo) {
      // The culture is stored as given, so handlers must expect null.
      this.CultureInfo = cultureInfo;
    }

    /// <summary>
    /// Gets the culture info.
    /// </summary>
    /// <value>The culture info.</value>
    public CultureInfo CultureInfo { get; private set; }
  }
}
