namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// type of file manipulation action
  /// </summary>
  public enum FileManipulationActionType
  {
    /// <summary>
    /// Install.
    /// </summary>
    Install,

    /// <summary>
    /// Uninstall.
    /// </summary>
    Uninstall,
    Export,
      Copy = Install,
      Delete = Uninstall,
  }
}
