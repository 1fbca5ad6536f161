namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
  /// <summary>
  /// Indicates the type of export
  /// </summary>
  public enum MultiprogExportType
  {
    /// <summary>
    /// Numeric values follow declaration order; reordering changes the number of each export type.
    /// </summary>
    ExportAsCatalog,
    ExportMultiprogProject,
  }
}
