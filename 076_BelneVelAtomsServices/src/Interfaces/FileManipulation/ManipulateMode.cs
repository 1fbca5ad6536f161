namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// the executing mode of file manipulations
  /// </summary>
  public enum ManipulateMode
  {
    /// <summary>
    /// the manipulations on robot controller during installation of option
    /// </summary>
    Installation,

    /// <summary>
    /// the manipulations on robot controller mode when the option should be installed but other option actions in stack failed and manipulation history should be undone
    /// </summary>
    UndoFromHistory,

    /// <summary>
    /// the manipulations on robot controller during uninstallation of option
    /// </summary>
    Uninstallation,
    Additional,
    Install,
    Uninstall,
  }
}
