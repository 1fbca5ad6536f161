namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters
{
  /// <summary>
  /// The update dialog type allow specifying the context of the update.
  /// </summary>
  public enum UpdateDialogType
  {
    /// <summary>
    /// Defines the context of an update to an already open configuration.
    /// </summary>
    Update,
    /// <summary>
    /// Defines the context of a new loaded configuration.
    /// </summary>
    Load
  }
}
