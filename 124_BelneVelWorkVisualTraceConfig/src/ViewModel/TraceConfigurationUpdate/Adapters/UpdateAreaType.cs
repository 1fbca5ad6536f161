namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters
{
  /// <summary>
  /// Types of updates affecting specific content areas.
  /// </summary>
  public enum UpdateAreaType
  {
    /// <summary>
    /// Each value names one area of the configuration that an update can change.
    /// </summary>
    Triggers,
    IoChannels,
    ModuleInstances,
    Features
  }
}
