/*
 * Holds a file's raw bytes so they can be written back out unchanged. Both stream constructors
 * copy the whole source stream into a MemoryStream and keep its array, so the content no longer
 * depends on the source stream once construction ends. Save then writes that array in a single
 * call.
 */
using System.IO;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.CoreUtil.IO;

namespace BelneVel.MadaConfiguration.Parsing
{
    internal class BlobFile : MadaFile
    {
        private readonly byte[] content;

        public BlobFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
        }

        public BlobFile(Stream internalStream)
        {
            var stream = new MemoryStream();
            StreamCopy.CopyStream(internalStream, stream);

            this.content = stream.ToArray();
        }

        public BlobFile(string path, System.IO.Stream stream, IMadaFileLoader loader)
            : base(path, loader)
        {
            var buffer = new MemoryStream();
            StreamCopy.CopyStream(stream, buffer);

            this.content = buffer.ToArray();
        }

        /// <summary>
        /// Only the stream constructors fill the content; with the path-only constructor it is null
        /// and Save throws.
        /// </summary>
        public override void Save(Stream stream)
        {
            stream.Write(this.content, 0, this.content.Length);
        }
    }
}
