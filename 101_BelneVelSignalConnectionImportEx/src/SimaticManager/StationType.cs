namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
  /// <summary>
  /// Indicates what type of station it is and thus what commands to use when
  /// interrogating it.
  /// </summary>
  public enum StationType
  {
    /// <summary>
    /// Industrial Ethernet station
    /// </summary>
    PC_BASED,

    /// <summary>
    /// Profibus-DP station (300)
    /// </summary>
    S7300,

    /// <summary>
    /// Profibus-DP station (400)
    /// </summary>
    S7400,
  }
}
