using System;
using System.IO;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// A virtual file that may be added by an implemented subclass of <see cref="IKrcFileSystem"/>.
    /// </summary>
    public class VirtualFileInfo : IFileInfo
    {
        private readonly Func<Stream> openRead;

        public VirtualFileInfo(Func<Stream> openRead, string name, string fullName)
        {
            this.openRead = openRead;
            Name = name;
            FullName = fullName;
        }

        public string Name { get; }
        public string FullName { get; }

        /// <summary>
        /// A null opener marks a missing file. ZipDirectory returns such instances for absent
        /// entries.
        /// </summary>
        public bool Exists => openRead != null;

        public Stream OpenRead()
        {
            if (!Exists)
            {
                throw new FileNotFoundException();
            }
            // Each call invokes the delegate again, so every read gets whatever stream it returns.
            return openRead();
        }
    }
}
