namespace BelneVel.Debugging
{
  /// <summary>
  /// Event arguments class for event <see cref="IDebugger.ProgramChanged"/> event delivering the changed signature of a location.
  /// </summary>
  public class DebuggerProgramChangedEventArgs : DebuggerChangedEventArgs
  {
    /// <summary>
    /// Constructor of class <see cref="DebuggerProgramChangedEventArgs"/>.
    /// </summary>
    /// <param name="debugger">Specifies the corresponding debugger.</param>
    /// <param name="path">Specifies the location path.</param>
    /// <param name="localPath">Specifies the local location.</param>
    public DebuggerProgramChangedEventArgs(IDebugger debugger, string path, string localPath) : base(debugger)
    {
      // Both paths are stored as given, with no null check, so either may be null or empty.
      Path = path;
      // Path is the remote location and LocalPath the local tree; consumers pick whichever fits
      // their file system.
      LocalPath = localPath;
    }

    /// <summary>
    /// Gets the remote path of the changed file.
    /// </summary>
    public string Path { get; private set; }

    /// <summary>
    /// Gets the path of the changed file in the AF file system.
    /// </summary>
    public string LocalPath { get; private set; }
  }
}
