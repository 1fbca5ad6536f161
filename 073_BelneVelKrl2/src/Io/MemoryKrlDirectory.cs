/*
 * An in-memory directory that takes everything it does from KrlDirectoryBase and adds nothing.
 */
namespace BelneVel.Krl2.Io
{
  using BelneVel.Krl2.Io.Base;

  internal class MemoryKrlDirectory : KrlDirectoryBase
  {
    public MemoryKrlDirectory(KrlFileSystemBase fileSystem, KrlDirectoryBase parent, string name)
      : base(fileSystem, parent, name)
    {
    }
  }
}
