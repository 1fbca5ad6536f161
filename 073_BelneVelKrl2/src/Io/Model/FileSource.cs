/*
 * Adapts a KRL file to the contract's file source. The path comes from GetModelManagerPath, and
 * reading is handed straight to the wrapped file's OpenRead.
 */
namespace BelneVel.Krl2.Io.Model
{
    using System.IO;
    using BelneVel.Krl2.Contracts;
    using IKrlFile = BelneVel.Krl2.Io.IKrlFile;

    internal class FileSource : IFileSource
    {
        private readonly IKrlFile file;

        public FileSource(IKrlFile file)
        {
            this.file = file;
        }

        public string FullPath
        {
            get
            {
                return this.file.GetModelManagerPath();
            }
        }

        public Stream OpenRead()
        {
            return this.file.OpenRead();
        }
    }
}
