namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
  /// <summary>
  /// type of change in editor to disc
  /// </summary>
  public enum ChangeType
  {
    /// <summary>
    /// New file is created
    /// </summary>
    Add,

    /// <summary>
    /// Edit of an existing file
    /// </summary>
    Edit
  }
}
