namespace BelneVel.Krl2.Io.Base
{
  using System;
  using System.IO;

  /// <summary>
  /// Common part of the KRL file systems: the directory and file operations go through here, the
  /// storage itself is done by the derived class, and every change is reported by an event.
  /// </summary>
  public abstract class KrlFileSystemBase : IKrlFileSystem
  {
    protected KrlFileSystemBase(string id)
    {
      Id = id;
    }

    public event EventHandler<KrlFileEventArgs> FileCreated;

    public event EventHandler<KrlFileEventArgs> FileDeleted;

    public event EventHandler<KrlFileMovedEventArgs> FileMoved;

    public event EventHandler<KrlFileEventArgs> FileChanged;

    public event EventHandler<KrlDirectoryEventArgs> DirectoryCreated;

    public event EventHandler<KrlDirectoryEventArgs> DirectoryDeleted;

    public string Id { get; }

    public abstract IKrlDirectory Root { get; }

    public void Dispose()
    {
      DisposeInternal(true);
      GC.SuppressFinalize(this);
    }

    internal IKrlFile CreateFile(KrlDirectoryBase parent, string name)
    {
      return CreateFileInternal(parent, name);
    }

    /// <summary>
    /// A file of the directory by its name, or by a path: relative to the directory, or full (starting with the
    /// root's name, e.g. "KRC:\R1\Program\a.src"), as the program management and remote access ask for them.
    /// </summary>
    internal IKrlFile GetFile(KrlDirectoryBase parent, string name)
    {
      if (!TryResolvePath(ref parent, ref name))
        return null;
      return parent.FilesDictionary.TryGetValue(name, out var file) ? file : null;
    }

    internal void DeleteFile(KrlDirectoryBase parent, string name)
    {
      if (parent.FilesDictionary.TryGetValue(name, out var file))
        DeleteFileInternal(file);
    }

    /// <summary>
    /// Moves a file to a full path such as "KRC:\R1\Program\a.src"; the target directory must exist.
    /// </summary>
    internal void MoveFile(KrlDirectoryBase parent, string name, string newFullPath)
    {
      if (!parent.FilesDictionary.TryGetValue(name, out var file))
        throw new FileNotFoundException("The file does not exist.", name);

      var parts = newFullPath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
      var directory = (KrlDirectoryBase)Root;
      if (!string.Equals(parts[0], directory.Name, StringComparison.InvariantCultureIgnoreCase))
        throw new DirectoryNotFoundException(newFullPath);
      for (int i = 1; i < parts.Length - 1; i++)
      {
        if (!directory.DirectoriesDictionary.TryGetValue(parts[i], out directory))
          throw new DirectoryNotFoundException(newFullPath);
      }

      MoveFileInternal(file, directory, parts[parts.Length - 1]);
    }

    internal IKrlDirectory CreateDirectory(KrlDirectoryBase parent, string name)
    {
      return CreateSubdirectoryInternal(parent, name);
    }

    /// <summary>
    /// A subdirectory by its name, or by a relative or full path (see GetFile).
    /// </summary>
    internal IKrlDirectory GetDirectory(KrlDirectoryBase parent, string name)
    {
      if (!TryResolvePath(ref parent, ref name))
        return null;
      return parent.DirectoriesDictionary.TryGetValue(name, out var directory) ? directory : null;
    }

    /// <summary>
    /// Splits a path at '\' or '/' into the directory that holds its last part and that part's name; a path whose
    /// first part is the root's name starts at the root. False when a directory on the way does not exist.
    /// </summary>
    private bool TryResolvePath(ref KrlDirectoryBase parent, ref string name)
    {
      if (name == null || name.IndexOfAny(PathSeparators) < 0)
        return name != null;

      var parts = name.Split(PathSeparators, StringSplitOptions.RemoveEmptyEntries);
      if (parts.Length == 0)
        return false;

      var directory = parent;
      var first = 0;
      if (string.Equals(parts[0], Root.Name, StringComparison.InvariantCultureIgnoreCase))
      {
        directory = (KrlDirectoryBase)Root;
        first = 1;
      }

      for (int i = first; i < parts.Length - 1; i++)
      {
        if (!directory.DirectoriesDictionary.TryGetValue(parts[i], out directory))
          return false;
      }

      parent = directory;
      name = parts[parts.Length - 1];
      return first < parts.Length;
    }

    private static readonly char[] PathSeparators = { '\\', '/' };

    internal void DeleteDirectory(KrlDirectoryBase directory)
    {
      DeleteDirectoryInternal(directory);
    }

    internal void DeleteDirectory(KrlDirectoryBase parent, string name)
    {
      if (parent.DirectoriesDictionary.TryGetValue(name, out var directory))
        DeleteDirectoryInternal(directory);
    }

    protected internal void RaiseFileChanged(KrlFileBase file)
    {
      FileChanged?.Invoke(this, new KrlFileEventArgs(file));
    }

    protected void RaiseFileCreated(KrlFileBase file)
    {
      FileCreated?.Invoke(this, new KrlFileEventArgs(file));
    }

    protected void RaiseFileDeleted(KrlFileBase file)
    {
      FileDeleted?.Invoke(this, new KrlFileEventArgs(file));
    }

    protected void RaiseFileMoved(KrlFileBase file, string oldPath)
    {
      FileMoved?.Invoke(this, new KrlFileMovedEventArgs(file, oldPath));
    }

    protected void RaiseDirectoryCreated(KrlDirectoryBase directory)
    {
      DirectoryCreated?.Invoke(this, new KrlDirectoryEventArgs(directory));
    }

    protected void RaiseDirectoryDeleted(KrlDirectoryBase directory)
    {
      DirectoryDeleted?.Invoke(this, new KrlDirectoryEventArgs(directory));
    }

    protected abstract void DisposeInternal(bool disposing);

    protected abstract void DeleteDirectoryInternal(KrlDirectoryBase directory);

    protected abstract KrlDirectoryBase CreateSubdirectoryInternal(KrlDirectoryBase parent, string name);

    protected abstract KrlFileBase CreateFileInternal(KrlDirectoryBase parent, string name);

    protected abstract void DeleteFileInternal(KrlFileBase file);

    protected abstract void MoveFileInternal(KrlFileBase file, KrlDirectoryBase destinationDir, string newName);
  }
}
