using System;
using System.IO;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  /// <summary>
  /// Utility component which switches handler logic depending on given path.
  ///
  /// Given path (by method <see cref="GetHandler"/>) may be an ObjectStore path or file system path.
  ///
  /// Example scenario:
  ///
  /// Interface <see cref="IDocumentProvider"/> should be used for ObjectStore paths AND file system paths.
  /// Depending on the case either a <see cref="ObjectStoreDocumentProvider"/> OR <see cref="FileSystemDocumentProvider"/>
  /// should be returned.
  /// </summary>
  /// <typeparam name="T">Type of object managed by this switcher.</typeparam>
  public class DataSourceSwitch<T> : PathSwitch
  {
    #region Constructors

    /// <summary>
    /// Creates an instance of <see cref="DataSourceSwitch{T}" /> who is be able to switch handler logic by given path.
    /// </summary>
    /// <param name="objectStoreVariant">Object manager for ObjectStore case.</param>
    /// <param name="fileSystemVariant">Object manager for file system case.</param>
    public DataSourceSwitch(T objectStoreVariant, T fileSystemVariant)
    {
      // The default is true, so an unknown path format throws unless the caller turns this off.
      this.ThrowOnSwitchError = true;
      this.ObjectStoreVariant = objectStoreVariant;
      this.FileSystemVariant = fileSystemVariant;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets handler which is returned in file system case.
    /// </summary>
    public T FileSystemVariant { get; }

    /// <summary>
    /// Gets handler which is returned in ObjectStore case.
    /// </summary>
    public T ObjectStoreVariant { get; }

    /// <summary>
    /// If set to true, <see cref="FormatException"/> is thrown if path is in unknown format
    /// (neither ObjectStore path nor file system path).
    ///
    /// If set to false, an exception is not thrown and 'null' is returned.
    ///
    /// Defaults to true.
    /// </summary>
    public bool ThrowOnSwitchError { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Returns either <see cref="ObjectStoreVariant" /> or <see cref="FileSystemVariant" /> depending on given <paramref name="path" />.
    /// </summary>
    /// <param name="path">
    /// ObjectStore path or file system path.
    /// Must not be empty.
    /// </param>
    /// <exception cref="ArgumentNullException">path is null</exception>
    /// <returns>Either <see cref="ObjectStoreVariant" /> or <see cref="FileSystemVariant" />.</returns>
    public T GetHandler(string path)
    {
      // Only null is rejected here; an empty string goes on to the checks below.
      if (path == null)
      {
        throw new ArgumentNullException(nameof(path));
      }

      // The ObjectStore check runs first, so a path that also has a file system root still gets
      // ObjectStoreVariant.
      if (IsObjectStorePath(path))
      {
        // ObjectStore path
        return this.ObjectStoreVariant;
      }

      // Any rooted path counts: "C:\a.txt" gives "C:\", a UNC path gives its share, and "\a" gives
      // "\". A relative path such as "a\b.txt" has an empty root and falls through.
      if (!string.IsNullOrEmpty(Path.GetPathRoot(path)))
      {
        // File system path
        return this.FileSystemVariant;
      }

      if (this.ThrowOnSwitchError)
      {
        throw new FormatException("The given path '" + path +
                                  "' has not the right format to be interpreted as ObjectStore or file system path.");
      }

      // Null for reference types and the zero value for value types.
      return default(T);
    }

    #endregion
  }
}
