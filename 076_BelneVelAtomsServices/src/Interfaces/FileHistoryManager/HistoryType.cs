namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
  /// <summary>
  /// Lifecycle of a file history: Default, then MarkedForDeletion before uninstall, then FileDelete
  /// once the file is gone.
  /// </summary>
  public enum HistoryType
  {
    /// <summary>
    /// Default file history
    /// </summary>
    Default,

    /// <summary>
    /// File history which will be deleted on robot controller during option uninstall process
    /// </summary>
    MarkedForDeletion,

    /// <summary>
    /// File history for files that are actually gone on robot controller due to option uninstall process
    /// </summary>
    FileDelete,
    Delete,
  }
}
