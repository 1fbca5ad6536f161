namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
  /// <summary>
  /// The merge mode for the creation and update of the history
  /// </summary>
  public enum HistoryMergeMode
  {
    /// <summary>
    /// No merge - simple new creation
    /// </summary>
    None,
    /// <summary>
    /// Undo - something was removed from the robot
    /// </summary>
    Undo,
    /// <summary>
    /// Restore - something was restored to the robot
    /// </summary>
    Restore,
    /// <summary>
    /// Update - something changed
    /// </summary>
    Update
  }
}
