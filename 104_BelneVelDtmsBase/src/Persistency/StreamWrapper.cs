/*
 * Adapts the COM stream interop type to System.IO.Stream, so that BinaryReader and BinaryWriter
 * can work on the container's persistence stream. Each Stream member forwards to a single COM
 * call: position goes through Seek, length through Stat, and flushing through Commit. The COM read
 * and write calls take an array from index 0. Reads and writes at a nonzero offset therefore go
 * through a temporary array.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.Base.Persistency
{
#pragma warning disable 618
    /// <summary>
    /// A <see cref="Stream"/> over the COM stream the container persists a DTM in.
    /// </summary>
    public sealed class StreamWrapper : Stream
    {
        private readonly UCOMIStream stream;

        public StreamWrapper(UCOMIStream stream)
        {
            this.stream = stream;
        }

        public override bool CanRead => true;

        public override bool CanSeek => true;

        public override bool CanWrite => true;

        public override long Length
        {
            get
            {
                STATSTG stat;
                stream.Stat(out stat, 1);
                return stat.cbSize;
            }
        }

        public override long Position
        {
            // Seeking 0 from the current position moves nothing and returns the present position.
            get { return Seek(0, SeekOrigin.Current); }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override void Flush()
        {
            // Flush commits the COM stream itself, since this class keeps no buffer of its own.
            stream.Commit(0);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // At offset 0 the caller's buffer is filled directly. Otherwise the bytes land in a
            // temporary array and are copied over; offset 10 with count 4 fills buffer[10] to
            // buffer[13].
            byte[] data = offset == 0 ? buffer : new byte[count];
            // The COM call reports the number of bytes read through a pointer, so four bytes of
            // COM memory are allocated here and always freed in finally.
            IntPtr read = Marshal.AllocCoTaskMem(sizeof(int));
            try
            {
                stream.Read(data, count, read);
                int result = Marshal.ReadInt32(read);
                if (offset != 0)
                    Array.Copy(data, 0, buffer, offset, result);
                return result;
            }
            finally
            {
                Marshal.FreeCoTaskMem(read);
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // The new position comes back through a pointer to an eight-byte block, which is
            // always freed.
            IntPtr position = Marshal.AllocCoTaskMem(sizeof(long));
            try
            {
                stream.Seek(offset, (int)origin, position);
                return Marshal.ReadInt64(position);
            }
            finally
            {
                Marshal.FreeCoTaskMem(position);
            }
        }

        public override void SetLength(long value)
        {
            stream.SetSize(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] data = buffer;
            if (offset != 0)
            {
                data = new byte[count];
                Array.Copy(buffer, offset, data, 0, count);
            }
            // Passing IntPtr.Zero means the number of bytes written is not requested.
            stream.Write(data, count, IntPtr.Zero);
        }
    }
#pragma warning restore 618
}
