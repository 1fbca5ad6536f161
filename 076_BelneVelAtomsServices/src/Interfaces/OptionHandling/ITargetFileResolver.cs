namespace BelneVel.AtomsServices.Interfaces.OptionHandling
{
  /// <summary>
  /// interface for the target file resolver
  /// </summary>
  public interface ITargetFileResolver
  {
    /// <summary>
    /// Get true if the given path is allowed for robot controller management
    /// </summary>
    /// <param name="targetFilePath">the absolute target file path</param>
    /// <returns>True if path allowed - otherwise false</returns>
    bool IsTargetPathAuthorized(string targetFilePath);

    /// <summary>
    /// Resolves the absolute path of a relative targetFile. For relative file path use a system drive as base directory.
    /// </summary>
    /// <param name="targetFile">The target file path (can be relative or absolute).</param>
    /// <returns>The absolute Path</returns>
    string ResolveAbsolutePath(string targetFile);

    /// <summary>
    /// Resolves the relative path of a relative file path. For absolute file path used an extracted directory as basedirectory.
    /// </summary>
    /// <param name="targetFile">The target file path (can be relative or absolute).</param>
    /// <returns>The relative file path for external file path, that normally works with the managed external device drives.
    /// The result is e.g. "OPTION_ARC_TECHBASIC_70_TC3415C445/Documentation/Readme.xml". Unauthorized file paths return null.
    /// <para>To be compliant with IExternalFile this is the most common relative path format.</para></returns>
    string ResolveRelativePath(string targetFile);

    /// <summary>
    /// Resolves the response for an absolute file path via IExternalFile.
    /// </summary>
    /// <param name="absoluteFilePath">The target file path (must be absolute).</param>
    /// <returns>The absolute external file path. e.g. "/OPTION_ARC_TECHBASIC_70_TC3415C445/Documentation/Readme.xml". Other external file path are returned unmodified.
    /// Unauthorized file paths return null.
    /// <para>To be compliant with IExternalFile this is the most common external path format.</para></returns>
    string ResolveExternalFilePath(string absoluteFilePath);
  }
}
