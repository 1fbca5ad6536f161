/*
 * Presents a KRL file system as a file container. Its name and path are both the file system's Id,
 * and it lists the files under the root, each wrapped in a FileSource.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;

namespace BelneVel.Krl2.Io.Model
{
    internal class FileSystemContainer : IFileContainer
    {
        private readonly IKrlFileSystem fileSystem;

        public FileSystemContainer(IKrlFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
        }

        public string Name => fileSystem.Id;

        public string Path => Name;

        /// <summary>
        /// Each access calls GetAllFiles again, and each file is wrapped lazily as the sequence is
        /// enumerated.
        /// </summary>
        public IEnumerable<IFileSource> Files => fileSystem.Root.GetAllFiles().Select(f => new FileSource(f));
    }
}
