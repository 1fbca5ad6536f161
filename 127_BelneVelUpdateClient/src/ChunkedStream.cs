/*
 * Exposes a source stream as a series of read-only chunks of at most chunkSize bytes. The
 * constructor loads the first chunk. SetNextChunk replaces the buffer with the next chunk and
 * resets Position, so each chunk is read once from its start. Length is the size of the current
 * chunk, not of the source. Example: a 10-byte source with chunkSize 4 yields chunks of 4, 4 and 2
 * bytes, and the following SetNextChunk returns false.
 */
using System;
using System.IO;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// Read-only view of one chunk of another stream. The chunk is buffered when it is selected;
    /// SetNextChunk moves to the following chunk and returns false once the source is used up.
    /// </summary>
    internal class ChunkedStream : Stream
    {
        private readonly Stream source;
        private readonly byte[] buffer;
        /// <summary>
        /// Number of valid bytes in buffer; it is below the buffer size only when the source ran
        /// out.
        /// </summary>
        private int length;
        private int position;

        public ChunkedStream(Stream source, int chunkSize)
        {
            if (chunkSize <= 0) throw new ArgumentOutOfRangeException(nameof(chunkSize));
            this.source = source ?? throw new ArgumentNullException(nameof(source));
            buffer = new byte[chunkSize];
            Fill();
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => length;

        public override long Position
        {
            get { return position; }
            set { throw new NotSupportedException(); }
        }

        public bool SetNextChunk()
        {
            Fill();
            // A chunk that is full up to the source's end still returns true; only a chunk with no
            // bytes returns false.
            return length > 0;
        }

        public override int Read(byte[] target, int offset, int count)
        {
            // Once the chunk is used up, read is 0, which readers take as the end of data.
            var read = Math.Min(count, length - position);
            Array.Copy(buffer, position, target, offset, read);
            position += read;
            return read;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] data, int offset, int count) => throw new NotSupportedException();

        private void Fill()
        {
            length = 0;
            position = 0;
            int read;
            // Loops because Stream.Read may return fewer bytes than asked. It stops when the
            // buffer is full or the source returns 0.
            while (length < buffer.Length && (read = source.Read(buffer, length, buffer.Length - length)) > 0)
            {
                length += read;
            }
        }
    }
}
