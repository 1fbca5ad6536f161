/*
 * Base for the files of a KRL file system. It stores the owning file system, the parent directory
 * and the name, and builds the full path from the parent path with a backslash. Delete and Move
 * only pass the parent and name on to the file system. Subclasses supply the streams and use
 * Update to point the file at a new parent and name, and RaiseFileChanged to report through the
 * file system.
 */
namespace BelneVel.Krl2.Io.Base
{
  using System.IO;

  public abstract class KrlFileBase : IKrlFile
  {
    protected KrlFileBase(KrlFileSystemBase fileSystem, KrlDirectoryBase parent, string name)
    {
      FileSystem = fileSystem;
      Parent = parent;
      Name = name;
    }

    IKrlFileSystem IKrlFile.FileSystem
    {
      get { return FileSystem; }
    }

    IKrlDirectory IKrlFile.Parent
    {
      get { return Parent; }
    }

    public KrlFileSystemBase FileSystem { get; }

    public KrlDirectoryBase Parent { get; private set; }

    public string Name { get; private set; }

    public string FullPath
    {
      get { return Parent.FullPath + "\\" + Name; }
    }

    /// <summary>
    /// A file exists while its directory lists it.
    /// </summary>
    public bool Exists
    {
      // The check compares by reference, so an old object whose name is now held by a different
      // file object reports false.
      get { return Parent.FilesDictionary.TryGetValue(Name, out var file) && ReferenceEquals(file, this); }
    }

    public abstract Stream OpenRead();

    public abstract Stream OpenWrite();

    public void Delete()
    {
      FileSystem.DeleteFile(Parent, Name);
    }

    public void Move(string newFullPath)
    {
      FileSystem.MoveFile(Parent, Name, newFullPath);
    }

    protected void Update(KrlDirectoryBase parent, string newName)
    {
      Parent = parent;
      Name = newName;
    }

    protected void RaiseFileChanged()
    {
      FileSystem.RaiseFileChanged(this);
    }

    public override string ToString()
    {
      return FullPath;
    }
  }
}
