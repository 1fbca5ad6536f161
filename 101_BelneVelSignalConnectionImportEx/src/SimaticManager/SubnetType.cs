namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
  /// <summary>
  /// Identifies the type of subnet.
  /// Please make enumerations and comboboxes comply with STEP7 values.
  /// </summary>
  internal enum SubnetType
  {
    /// <summary>
    /// PC Industrial Ethernet
    /// </summary>
    INDUSTRIAL_ETHERNET,

    /// <summary>
    /// Profibus
    /// </summary>
    PROFIBUS,
  }
}
