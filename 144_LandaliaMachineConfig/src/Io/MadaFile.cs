using System;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// A machine data file and its parsed content; the content is read on first use.
    /// </summary>
    public class MadaFile<T>
    {
        private readonly Lazy<T> data;

        public MadaFile(IFileInfo file, Func<IFileInfo, T> read)
        {
            this.File = file ?? throw new ArgumentNullException(nameof(file));
            this.data = new Lazy<T>(() => read(file));
        }

        public IFileInfo File { get; }

        public bool Exists => this.File.Exists;

        public T Data => this.data.Value;
    }
}
