/*
 * Wraps one physical directory in a controller-style path. File operations use PhysicalPath, while
 * FullPath joins each ancestor's name with "/" up to the root, which has no ParentDirectory.
 * Navigation builds a new wrapper for each path segment, chained to the previous one as its
 * parent, without checking that any of them exist. Only Exists, the listings, Delete and Create
 * touch the disk.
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
  /// Implements <see cref="IKrlDirectoryInfo"/> similar to <see cref="System.IO.DirectoryInfo"/>.
  /// </summary>
  internal class KrlDirectoryInfo : IKrlDirectoryInfo
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="KrlDirectoryInfo"/> class.
    /// </summary>
    /// <param name="physicalPath">The path on the real file system.</param>
    /// <param name="parentDirectory">The parent directory.</param>
    public KrlDirectoryInfo(string physicalPath, IKrlDirectoryInfo parentDirectory)
    {
      this.PhysicalPath = physicalPath;
      this.ParentDirectory = parentDirectory;
      this.Name = new DirectoryInfo(physicalPath).Name;
    }

    /// <summary>
    /// Gets a string representing the directory's full path.
    /// </summary>
    public string FullPath
    {
      get
      {
        // Example: under the "KRC:" root, R1 and then Program give "KRC:/R1/Program".
        return this.ParentDirectory == null ? this.Name : this.Parent + "/" + this.Name;
      }
    }

    /// <inheritdoc />
    public string Parent
    {
      // Reads the parent's FullPath, so it needs a ParentDirectory; FullPath checks for one first.
      get { return this.ParentDirectory.FullPath; }
    }

    /// <inheritdoc />
    public bool Exists
    {
      get { return Directory.Exists(this.PhysicalPath); }
    }

    /// <inheritdoc />
    public virtual string Name { get; }

    /// <inheritdoc />
    public IEnumerable<IKrlDirectoryInfo> GetDirectories()
    {
      // Directory.GetDirectories returns physical paths, and each is wrapped with this directory
      // as its parent; GetFiles below does the same for files.
      return Directory.GetDirectories(this.PhysicalPath).Select(d => new KrlDirectoryInfo(d, this));
    }

    /// <inheritdoc />
    public IEnumerable<IKrlFileInfo> GetFiles()
    {
      return Directory.GetFiles(this.PhysicalPath).Select(f => new KrlFileInfo(f, this));
    }

    /// <inheritdoc />
    public IKrlFileInfo GetFile(string path)
    {
      if (string.IsNullOrWhiteSpace(path))
      {
        throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
      }

      var currentDirectory = this;
      // Splits on either slash and drops empty parts, so "R1//x.src" equals "R1/x.src"; a path
      // made only of slashes leaves no parts, and indexing the last one throws.
      var splittedPath = path.Split(new[]
        {
          '/',
          '\\'
        },
        StringSplitOptions.RemoveEmptyEntries);

      // All segments but the last become nested directories, and the last one names the file.
      for (var i = 0; i < splittedPath.Length - 1; i++)
      {
        currentDirectory = new KrlDirectoryInfo(Path.Combine(currentDirectory.PhysicalPath, splittedPath[i]), currentDirectory);
      }

      return new KrlFileInfo(Path.Combine(currentDirectory.PhysicalPath, splittedPath[splittedPath.Length - 1]), currentDirectory);
    }

    /// <inheritdoc />
    public IKrlDirectoryInfo GetDirectory(string path)
    {
      if (string.IsNullOrWhiteSpace(path))
      {
        // Unlike GetFile, an empty or whitespace path returns this directory itself.
        return this;
      }

      var currentDirectory = this;
      var splittedPath = path.Split(new[]
        {
          '/',
          '\\'
        },
        StringSplitOptions.RemoveEmptyEntries);

      foreach (var part in splittedPath)
      {
        currentDirectory = new KrlDirectoryInfo(Path.Combine(currentDirectory.PhysicalPath, part), currentDirectory);
      }

      return currentDirectory;
    }

    /// <inheritdoc />
    public void Delete()
    {
      if (Directory.Exists(this.PhysicalPath))
      {
        Directory.Delete(this.PhysicalPath, true);
      }

      // Polls every 5 ms, with no time limit, until the directory is no longer reported, so the
      // call returns only once it is gone.
      while (Directory.Exists(this.PhysicalPath))
      {
        Thread.Sleep(5);
      }
    }

    /// <inheritdoc />
    public void Create()
    {
      // Also creates any missing parent directories, and does nothing if the directory already
      // exists.
      new DirectoryInfo(this.PhysicalPath).Create();
    }

    /// <inheritdoc />
    public string PhysicalPath { get; }

    /// <inheritdoc />
    public IKrlDirectoryInfo ParentDirectory { get; }

    /// <inheritdoc />
    public override string ToString()
    {
      return this.FullPath;
    }
  }
}
