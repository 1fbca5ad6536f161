namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// SearchUserkeyBars runs early at startup; read AnyUserkeyBarAvailable after it.
  /// </summary>
  public interface IUserkeyBarDetector {
    /// <summary>
    /// Called by application to search early on in the bootstrap process.
    /// </summary>
    void SearchUserkeyBars();

    /// <summary>
    /// Called to determine if the physical device is presently available.
    /// </summary>
    bool AnyUserkeyBarAvailable { get; }
  }
}
