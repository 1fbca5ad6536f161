/*
 * Looks up a file through the machine file system after checking the arguments.
 */
namespace Landalia.MachineConfig.Tools
{
    using System;
    using Io;

    public static class KrcFileSystemExtension
    {
        public static IFileInfo GetRequiredFile(this IKrcFileSystem fileSystem, string path)
        {
            if (fileSystem == null)
                throw new ArgumentNullException(nameof(fileSystem));

            if (string.IsNullOrWhiteSpace(path))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));

            var fileInfo = fileSystem.GetFile(path);
            // A missing file still gets an OpenRead call whose result is discarded, while an
            // existing file is returned unopened.
            if (!fileInfo.Exists)
                fileInfo.OpenRead();

            return fileInfo;
        }
    }
}
