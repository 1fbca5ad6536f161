namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// Settings of one file manipulation run.
  /// </summary>
  public class FileManipulationSettings
  {
    private FileManipulationSettings(string workingDirectory, ManipulateMode manipulateMode)
    {
      this.WorkingDirectory = workingDirectory;
      this.ManipulateMode = manipulateMode;
    }

    /// <summary>
    /// Gets the type of actions run: uninstall actions on uninstallation, install actions otherwise
    /// (undo from history replays the install actions in reverse order).
    /// </summary>
    public FileManipulationActionType FileManipulationActionType
    {
      get
      {
        return this.ManipulateMode == ManipulateMode.Uninstallation
                 ? FileManipulationActionType.Uninstall
                 : FileManipulationActionType.Install;
      }
    }

    /// <summary>
    /// Gets the manipulate mode.
    /// </summary>
    public ManipulateMode ManipulateMode { get; private set; }

    /// <summary>
    /// Gets the working directory the manipulated files are resolved in.
    /// </summary>
    public string WorkingDirectory { get; private set; }

    /// <summary>
    /// Creates the settings.
    /// </summary>
    /// <param name="workingDirectory">the working directory</param>
    /// <param name="manipulateMode">the manipulate mode</param>
    /// <returns>the settings</returns>
    public static FileManipulationSettings CreateInstance(string workingDirectory, ManipulateMode manipulateMode)
    {
      return new FileManipulationSettings(workingDirectory, manipulateMode);
    }
  }
}
