/*
 * Exposes a root path and file lookup by a plain string or a KrcPath.
 */
namespace Landalia.MachineConfig.Io
{
    public interface IKrcFileSystem
    {
        string RootPath { get; }

        IFileInfo GetFile(string path);

        IFileInfo GetFile(KrcPath path);
    }
}
