namespace BelneVel.Dtms.Base.EventArgs {
  using System;

  using Jigfdt.Fdt100;

  /// <summary>
  /// Argumente für Ergebnisse des Ereignisses, das verschickt wird, wenn eine neue DTM Instanz erstellt wurde.
  /// </summary>
  [CLSCompliant(false)]
  public class DtmEventArgs : EventArgs {
    /// <summary>
    /// Initializes a new instance of the <see cref="DtmEventArgs"/> class.
    /// Initialisiert eine neue Instanz der <see cref="DtmEventArgs"/> Klasse.
    /// </summary>
    /// <param name="systemTag">
    /// Der System Tag.
    /// </param>
    /// <param name="dtm">
    /// Die DTM Instanz.
    /// </param>
    public DtmEventArgs(string systemTag, IDtm dtm) {
      // No argument is checked here; handlers must expect a null DTM or tag.
      this.Dtm = dtm;
      this.SystemTag = systemTag;
    }

    /// <summary>
    /// Gets die DTM Instanz.
    /// </summary>
    public IDtm Dtm { get; private set; }

    /// <summary>
    /// Gets den System Tag.
    /// </summary>
    public string SystemTag { get; private set; }
  }
}
