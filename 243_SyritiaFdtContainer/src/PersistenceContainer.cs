/*
 * Keeps a DTM's saved bytes in a MemoryStream and serves them through the COM-style stream calls.
 * Read, Write, Seek and SetSize all act on one shared stream position. Each call writes its count
 * to the given pointer only when that pointer is non-zero. A container built from bytes starts at
 * position 0, and ToArray returns every byte whatever the position. Clone copies the bytes, Commit
 * only flushes, and Revert and the region locks do nothing.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Syritia.Fdt.Container
{
#pragma warning disable 618
    /// <summary>
    /// The stream in memory a DTM saves its data into and loads it from; the container keeps the bytes with the DTM's node.
    /// </summary>
    public sealed class PersistenceContainer : IPersistenceContainer
    {
        private readonly MemoryStream stream;

        public PersistenceContainer()
        {
            this.stream = new MemoryStream();
        }

        public PersistenceContainer(byte[] data)
        {
            this.stream = new MemoryStream();
            this.stream.Write(data, 0, data.Length);
            // Rewinding after the copy makes the first Read return the data from its start instead
            // of finding the stream at its end.
            this.stream.Position = 0;
        }

        /// <summary>
        /// The bytes written into the stream.
        /// </summary>
        public byte[] ToArray()
        {
            return this.stream.ToArray();
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int read = this.stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                // Near the end of the stream fewer than cb bytes may come back, so the actual
                // count is reported, not cb.
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            this.stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                // MemoryStream writes all cb bytes or throws, so cb is reported as the count
                // written.
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // dwOrigin is cast straight to SeekOrigin, so 0, 1 and 2 mean begin, current and end.
            long position = this.stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        public void SetSize(long libNewSize)
        {
            this.stream.SetLength(libNewSize);
        }

        public void CopyTo(UCOMIStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            var buffer = new byte[cb];
            // At most cb bytes from the current position are taken, and the count actually read is
            // passed on and reported as both read and written.
            int read = this.stream.Read(buffer, 0, (int)cb);
            pstm.Write(buffer, read, IntPtr.Zero);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbRead, read);
            }

            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, read);
            }
        }

        public void Commit(int grfCommitFlags)
        {
            this.stream.Flush();
        }

        public void Revert()
        {
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            // Only the type and size are filled in; cbSize is the whole length, not the bytes left
            // after the position.
            pstatstg = new STATSTG { type = 2, cbSize = this.stream.Length };
        }

        public void Clone(out UCOMIStream ppstm)
        {
            // The clone gets its own copy of all bytes and starts at position 0, whatever this
            // container's position is.
            ppstm = new PersistenceContainer(this.ToArray());
        }
    }
#pragma warning restore 618
}
