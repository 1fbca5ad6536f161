/*
 * Implements a seekable, growable in-memory stream over a list of 64 KiB arrays. Byte p lives in
 * blocks[p / BlockSize] at p % BlockSize, so position 70000 is block 1, offset 4464. Blocks are
 * only ever added, by EnsureCapacity, and never freed; length marks the readable end, and Seek
 * allows a position past it.
 */
namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// A memory stream that keeps its data in fixed-size blocks instead of one array, so large
    /// contents need no single large contiguous buffer.
    /// </summary>
    public class MemoryTributary : Stream
    {
        private const int BlockSize = 65536;

        private readonly List<byte[]> blocks = new List<byte[]>();

        private long length;

        private long position;

        public MemoryTributary()
        {
        }

        public MemoryTributary(byte[] source)
        {
            this.Write(source, 0, source.Length);
            // Writing moved the position to the end, so it is rewound for reading.
            this.position = 0;
        }

        public override bool CanRead => true;

        public override bool CanSeek => true;

        public override bool CanWrite => true;

        public override long Length => this.length;

        public override long Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// Nothing is buffered, so there is nothing to flush.
        /// </summary>
        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Reading at or past the end gives 0 bytes.
            var available = Math.Max(0, this.length - this.position);
            var toRead = (int)Math.Min(count, available);
            var done = 0;
            while (done < toRead)
            {
                var blockOffset = (int)(this.position % BlockSize);
                // A chunk never crosses a block boundary: from position 65530, 10 bytes come as 6
                // from block 0 and 4 from block 1.
                var chunk = Math.Min(toRead - done, BlockSize - blockOffset);
                Buffer.BlockCopy(this.blocks[(int)(this.position / BlockSize)], blockOffset, buffer, offset + done, chunk);
                done += chunk;
                this.position += chunk;
            }

            return done;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Current:
                    offset += this.position;
                    break;
                case SeekOrigin.End:
                    offset += this.length;
                    break;
            }

            // Only a negative result is refused; a position past the end is allowed, and a later
            // Write there extends the length.
            if (offset < 0)
            {
                throw new IOException("An attempt was made to move the position before the beginning of the stream.");
            }

            this.position = offset;
            return this.position;
        }

        public override void SetLength(long value)
        {
            // Growing allocates blocks, shrinking keeps them; the position is pulled back inside
            // the new length.
            this.EnsureCapacity(value);
            this.length = value;
            this.position = Math.Min(this.position, value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Blocks are allocated first so every block index the loop uses exists.
            this.EnsureCapacity(this.position + count);
            var done = 0;
            while (done < count)
            {
                var blockOffset = (int)(this.position % BlockSize);
                var chunk = Math.Min(count - done, BlockSize - blockOffset);
                Buffer.BlockCopy(buffer, offset + done, this.blocks[(int)(this.position / BlockSize)], blockOffset, chunk);
                done += chunk;
                this.position += chunk;
            }

            // Overwriting inside the data leaves the length unchanged.
            this.length = Math.Max(this.length, this.position);
        }

        /// <summary>
        /// Copies the whole content, independent of the position, into one array.
        /// </summary>
        public byte[] ToArray()
        {
            var result = new byte[this.length];
            var current = this.position;
            // Reading from 0 and then restoring the position leaves the caller's position as it
            // was.
            this.position = 0;
            this.Read(result, 0, result.Length);
            this.position = current;
            return result;
        }

        private void EnsureCapacity(long size)
        {
            while ((long)this.blocks.Count * BlockSize < size)
            {
                this.blocks.Add(new byte[BlockSize]);
            }
        }
    }
}
