/*
 * Serves as the root "KRC:" directory over a base physical path. Paths are split on either slash,
 * and a leading KRC or KRC: is dropped. Each remaining segment becomes a KrlDirectoryInfo nested
 * under the base path, with this object as the first parent, so every child FullPath starts with
 * "KRC:". As the root it has no parent, and its listings, Delete and Create act on the base path
 * itself.
 */
namespace BelneVel.KrlController.IO
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Threading;
  using BelneVel.KrlController.Core.IO;

  /// <summary>
  /// Provides access to a file system mirroring the one on a LANDALIA robot controller.
  /// </summary>
  public class KrlFileSystem : IKrlFileSystem, IKrlDirectoryInfo
  {
    private readonly string physicalPath;

    /// <summary>
    /// Initializes a new instance of the <see cref="KrlFileSystem"/> class.
    /// </summary>
    /// <param name="basePath">The root path to be used for the file system data.</param>
    public KrlFileSystem(string basePath)
    {
      this.physicalPath = basePath;
    }

    /// <summary>
    /// Gets a string representing the directory's full path.
    /// </summary>
    public string FullPath
    {
      get { return this.Name; }
    }

    /// <inheritdoc />
    public override string ToString()
    {
      return this.FullPath;
    }

    /// <summary>
    /// Only the first segment is tested for the drive prefix, in any letter case; a later KRC is an
    /// ordinary folder. Example: KRC:, R1, Program maps to base/R1/Program with FullPath
    /// "KRC:/R1/Program". An empty sequence, or the prefix alone, returns this root.
    /// </summary>
    private IKrlDirectoryInfo GetDirectory(IEnumerable<string> pathParts)
    {
      var isFirst = true;
      KrlDirectoryInfo directory = null;

      foreach (var folder in pathParts)
      {
        if (isFirst)
        {
          if ("KRC:".Equals(folder, StringComparison.InvariantCultureIgnoreCase) || "KRC".Equals(folder, StringComparison.InvariantCultureIgnoreCase))
          {
            isFirst = false;
            continue;
          }
        }

        // Cleared for every segment, so the prefix check applies only to the first one.
        isFirst = false;

        directory = directory == null ? new KrlDirectoryInfo(Path.Combine(this.physicalPath, folder), this) : new KrlDirectoryInfo(Path.Combine(directory.PhysicalPath, folder), directory);
      }

      return directory ?? (IKrlDirectoryInfo) this;
    }

    /// <inheritdoc />
    public string Parent { get; } = null;

    /// <inheritdoc />
    public bool Exists
    {
      get { return Directory.Exists(this.physicalPath); }
    }

    /// <inheritdoc />
    public virtual string Name => "KRC:";

    /// <inheritdoc />
    public IEnumerable<IKrlDirectoryInfo> GetDirectories()
    {
      return Directory.GetDirectories(this.physicalPath).Select(d => new KrlDirectoryInfo(d, this));
    }

    /// <inheritdoc />
    public IEnumerable<IKrlFileInfo> GetFiles()
    {
      return Directory.GetFiles(this.physicalPath).Select(f => new KrlFileInfo(f, this));
    }

    /// <inheritdoc />
    public IKrlFileInfo GetFile(string path)
    {
      if (string.IsNullOrWhiteSpace(path))
      {
        throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
      }

      var splittedPath = path.Split(new[]
        {
          '/',
          '\\'
        },
        StringSplitOptions.RemoveEmptyEntries);

      // A single segment names a file directly under the base path, with no prefix stripping.
      if (splittedPath.Length == 1)
      {
        return new KrlFileInfo(Path.Combine(this.physicalPath, splittedPath[splittedPath.Length - 1]), this);
      }

      // The directory part goes through prefix stripping, and that directory's own GetFile then
      // resolves the last segment. For example, "KRC:/x.src" yields this root, and
      // GetFile("x.src") takes the single-segment branch.
      var directory = this.GetDirectory(splittedPath.Take(splittedPath.Length - 1));

      return directory.GetFile(splittedPath[splittedPath.Length - 1]);
    }

    /// <inheritdoc />
    public IKrlDirectoryInfo GetDirectory(string path)
    {
      if (string.IsNullOrWhiteSpace(path))
      {
        return this;
      }

      var splittedPath = path.Split(new[]
        {
          '/',
          '\\'
        },
        StringSplitOptions.RemoveEmptyEntries);

      return this.GetDirectory(splittedPath);
    }

    /// <inheritdoc />
    public void Delete()
    {
      if (Directory.Exists(this.physicalPath))
      {
        Directory.Delete(this.physicalPath, true);
      }

      // Waits, polling every 5 ms with no limit, until the base directory is gone.
      while (Directory.Exists(this.physicalPath))
      {
        Thread.Sleep(5);
      }
    }

    /// <inheritdoc />
    public void Create()
    {
      // Creates the base path along with any missing parents, and does nothing if it already
      // exists.
      new DirectoryInfo(this.physicalPath).Create();
    }
  }
}
