namespace Landalia.WorkVisual.Scripting.Common
{
  using System;
  using System.IO;
  using Templates;


  /// <summary>
  /// Represents a file source.
  /// </summary>
  public interface IFileSource
  {
    #region Properties

    /// <summary>
    /// Gets the name of the file.
    /// </summary>
    String FileName { get; }

    /// <summary>
    /// Gets the file type.
    /// </summary>
    TemplateFileType Type { get; }

    /// <summary>
    /// Gets the file attributes.
    /// </summary>
    FileAttributes? Attributes { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Gets a stream with read permissions.
    /// </summary>
    /// <returns>The stream.</returns>
    Stream OpenRead();

    #endregion Methods
  }
}
