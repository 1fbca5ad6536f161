namespace BelneVel.Debugging
{
  /// <summary>
  /// Helper class to give information about a file in the local tree and on the robot control.
  /// </summary>
  public class InterpreterFile
  {
    /// <summary>
    /// Constructor of class <see cref="InterpreterFile"/>.
    /// </summary>
    /// <param name="path">Specifies the remote path.</param>
    /// <param name="localPath">Specifies the local path in the local tree.</param>
    public InterpreterFile(string path, string localPath)
    {
      // The arguments are stored unchecked, so null paths are possible; the comparison in
      // InterpreterPosition handles a null File but not null paths.
      Path = path;
      LocalPath = localPath;
    }

    /// <summary>
    /// Gets the files path in the local tree.
    /// </summary>
    public string LocalPath { get; private set; }

    /// <summary>
    /// Gets the files remote path.
    /// </summary>
    public string Path { get; private set; }
  }
}
