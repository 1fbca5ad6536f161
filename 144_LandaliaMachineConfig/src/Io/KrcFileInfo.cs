using System.IO;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// A file found (or not found) for a controller path; a missing file reads as not existing.
    /// </summary>
    internal class KrcFileInfo : IFileInfo
    {
        private readonly IFileInfo file;

        public KrcFileInfo(IFileInfo file, KrcPath krcPath)
        {
            this.file = file;
            this.KrcPath = krcPath;
        }

        public KrcPath KrcPath { get; }

        public string FullName => this.file?.FullName ?? this.KrcPath.FullPath;

        public string Name => this.file?.Name ?? Path.GetFileName(this.KrcPath.PartialPath);

        public bool Exists => this.file != null && this.file.Exists;

        public Stream OpenRead()
        {
            if (this.file == null)
            {
                throw new FileNotFoundException("No file found for " + this.KrcPath.FullPath, this.KrcPath.FullPath);
            }

            return this.file.OpenRead();
        }
    }
}
