namespace BelneVel.Krl2.Io.Base
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Holds a directory's children in case-insensitive dictionaries; each operation goes through the
  /// owning file system, which keeps those dictionaries and the events in step.
  /// </summary>
  public abstract class KrlDirectoryBase : IKrlDirectory
  {
    /// <summary>
    /// Creates a file system file/directory.
    /// </summary>
    /// <param name="fileSystem">The file system the files/directories belongs to.</param>
    /// <param name="parent">The parent directory. Is null when it's the root directory of a file system.</param>
    /// <param name="name">The name of the file.</param>
    protected KrlDirectoryBase(KrlFileSystemBase fileSystem, KrlDirectoryBase parent, string name)
    {
      FileSystem = fileSystem;
      Parent = parent;
      Name = name;

      // Names differing only in case refer to the same child.
      DirectoriesDictionary = new Dictionary<string, KrlDirectoryBase>(StringComparer.InvariantCultureIgnoreCase);
      FilesDictionary = new Dictionary<string, KrlFileBase>(StringComparer.InvariantCultureIgnoreCase);
    }

    #region IKrlDirectory

    IKrlFileSystem IKrlDirectory.FileSystem
    {
      get { return FileSystem; }
    }

    IKrlDirectory IKrlDirectory.Parent
    {
      get { return Parent; }
    }

    /// <summary>
    /// Gets the full path to this file/directory.
    /// </summary>
    public string FullPath
    {
      get
      {
        if (Parent != null)
        {
          // Joined with a backslash, so the root name becomes the leading segment.
          return Parent.FullPath + "\\" + Name;
        }

        return Name;
      }
    }

    /// <summary>
    /// Gets the name of the file.
    /// </summary>
    /// <remarks>
    /// Files and directories cannot be renamed.
    /// An option is to create a new file/directory and delete the old one.
    /// </remarks>
    public string Name { get; }

    /// <summary>
    /// Gets a list of all files in this directory.
    /// </summary>
    public IReadOnlyCollection<IKrlFile> Files
    {
      // A live view of the dictionary values, not a copy, so it changes as the directory does.
      get { return FilesDictionary.Values; }
    }

    /// <summary>
    /// Gets a list of all directories in this directory.
    /// </summary>
    public IReadOnlyCollection<IKrlDirectory> Directories
    {
      get { return DirectoriesDictionary.Values; }
    }

    /// <summary>
    /// Deletes this directory.
    /// </summary>
    /// <remarks>Calls FileSystem.DeleteDirectory.</remarks>
    public void Delete()
    {
      FileSystem.DeleteDirectory(this);
    }

    /// <summary>
    /// Custom method that should create the real file.
    /// </summary>
    /// <param name="name">The name of the local file, e.g. SPSUB.SRC</param>
    /// <returns>A valid <see cref="IKrlFile"/> instance.</returns>
    public IKrlFile CreateFile(string name)
    {
      // Behaviour on a duplicate or invalid name depends on the file system.
      return FileSystem.CreateFile(this, name);
    }

    public IKrlFile GetFile(string name)
    {
      return FileSystem.GetFile(this, name);
    }

    /// <summary>
    /// Deletes a file within this directory.
    /// </summary>
    /// <param name="name">The file name to delete.</param>
    public void DeleteFile(string name)
    {
      FileSystem.DeleteFile(this, name);
    }

    /// <summary>
    /// Move a file to a new directory.
    /// </summary>
    /// <param name="name">The file name to move.</param>
    /// <param name="newFullPath">The new path to move.</param>
    public void MoveFile(string name, string newFullPath)
    {
      // The file system does the move and raises the move event the model manager listens to.
      FileSystem.MoveFile(this, name, newFullPath);
    }

    /// <summary>
    /// Creates a new directory inside this file system.
    /// </summary>
    /// <param name="name">The name of the new directory.</param>
    /// <returns>The new directory.</returns>
    public IKrlDirectory CreateDirectory(string name)
    {
      return FileSystem.CreateDirectory(this, name);
    }

    /// <summary>
    /// Gets a directory within this directory by its name.
    /// </summary>
    /// <param name="name">The name of the directory.</param>
    /// <returns>The requested directory or null when the file doesn't exist.</returns>
    /// <remarks>Only works with the name of the directory itself, not the full path.</remarks>
    public IKrlDirectory GetDirectory(string name)
    {
      return FileSystem.GetDirectory(this, name);
    }

    /// <summary>
    /// Deletes a subdirectory.
    /// </summary>
    /// <param name="name">The name of the subdirectory to delete.</param>
    public void DeleteDirectory(string name)
    {
      FileSystem.DeleteDirectory(this, name);
    }

    #endregion IKrlDirectory

    /// <summary>
    /// The file system this directory belongs to.
    /// </summary>
    public KrlFileSystemBase FileSystem { get; }

    /// <summary>
    /// The parent directory of this directory. Is null for the root directory of a file system.
    /// </summary>
    public KrlDirectoryBase Parent { get; }

    /// <summary>
    /// The directories within this directory.
    /// </summary>
    public Dictionary<string, KrlDirectoryBase> DirectoriesDictionary { get; }

    /// <summary>
    /// The files within this directory.
    /// </summary>
    public Dictionary<string, KrlFileBase> FilesDictionary { get; }

    /// <summary>
    /// Builds a human readble description of the directory.
    /// </summary>
    /// <returns>A human readble description of the directory.</returns>
    public override string ToString()
    {
      // Singular wording when exactly one item exists, e.g. "1 File" against "0 Files".
      string strFilesDescription = FilesDictionary.Count == 1 ? "1 File" : string.Format("{0} Files", FilesDictionary.Count);
      string strDirectoriesDescription = DirectoriesDictionary.Count == 1 ? "1 Subdirectory" : string.Format("{0} Subdirectories", DirectoriesDictionary.Count);

      return FullPath + " (" + strDirectoriesDescription + ", " + strFilesDescription + ")";
    }
  }
}
