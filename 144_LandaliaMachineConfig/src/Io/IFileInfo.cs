/*
 * Minimal file abstraction: full name, name, existence flag and a readable stream.
 */
using System.IO;

namespace Landalia.MachineConfig.Io
{
    public interface IFileInfo
    {
        string FullName { get; }
        string Name { get; }
        bool Exists { get; }

        Stream OpenRead();
    }
}
