namespace BelneVel.KrlController.IO
{
  using System.IO;
  using BelneVel.KrlController.Core.IO;

  /// <summary>
  /// Implements <see cref="IKrlFileInfo"/> similar to <see cref="System.IO.FileInfo"/>.
  /// </summary>
  internal class KrlFileInfo : IKrlFileInfo
  {
    private readonly string physicalPath;
    private readonly IKrlDirectoryInfo parentDirectory;

    /// <summary>
    /// Initializes a new instance of the <see cref="KrlFileInfo"/> class.
    /// </summary>
    /// <param name="physicalPath">The path on the real file system.</param>
    /// <param name="parentDirectory">The parent directory.</param>
    public KrlFileInfo(string physicalPath, IKrlDirectoryInfo parentDirectory)
    {
      this.physicalPath = physicalPath;
      this.parentDirectory = parentDirectory;
      // The name is the last segment of the physical path, so it follows the local file system's
      // name.
      this.Name = Path.GetFileName(physicalPath);
    }

    /// <inheritdoc />
    public override string ToString()
    {
      return this.FullPath;
    }

    /// <inheritdoc />
    public string Parent { get { return this.parentDirectory.FullPath;} }

    /// <inheritdoc />
    public bool Exists
    {
      get { return File.Exists(this.physicalPath); }
    }

    /// <inheritdoc />
    public string FullPath
    {
      // Unlike a directory, a file always has a parent, so the path always contains a separator.
      get { return this.Parent + "/" + this.Name; }
    }

    /// <inheritdoc />
    public string Name { get; }

    /// <inheritdoc />
    public Stream OpenRead()
    {
      return File.OpenRead(this.physicalPath);
    }

    /// <inheritdoc />
    public Stream OpenWrite()
    {
      // File.OpenWrite does not truncate, so writing fewer bytes than the file holds leaves the
      // old tail in place.
      return File.OpenWrite(this.physicalPath);
    }

    /// <inheritdoc />
    public void Delete()
    {
      File.Delete(this.physicalPath);
    }

    /// <inheritdoc />
    public Stream Create()
    {
      return File.Create(this.physicalPath);
    }

    /// <inheritdoc />
    public long Length
    {
      get
      {
        var info = new FileInfo(this.physicalPath);

        // -1 marks a missing file, so callers can tell it apart from an empty file of length 0.
        return info.Exists ? info.Length : -1;
      }
    }
  }
}
