/*
 * Builds and edits a package file in place through one stream that the caller owns. The
 * constructor either starts a new package, by emptying the stream and writing the given header,
 * or, with a null header, keeps the existing bytes so entries can be appended or cut out. Add
 * packs one file's bytes in memory, fills in the entry's sizes and date, and appends the entry
 * record followed by the data at the end of the stream. Remove shifts everything after an entry
 * down over it and truncates the stream. Header must be set before Add or CloseHeaders, since both
 * dereference it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace BelneVel.DeploymentPackage.Implementation
{
    /// <summary>
    /// Appends entries to and removes entries from a package file and writes its header.
    /// </summary>
    internal class PackageWriter : IDisposable
    {
        private readonly Stream stream;
        private BinaryWriter writer;

        public PackageWriter(Stream stream, PackageHeader header)
        {
            this.stream = stream ?? throw new ArgumentNullException(nameof(stream));
            // The last argument leaves the stream open, so disposing this writer never closes the
            // caller's stream.
            writer = new BinaryWriter(stream, Encoding.UTF8, true);
            Header = header;
            // A null header keeps the existing content untouched, so an existing package can be
            // opened for appending or removing.
            if (header != null)
            {
                // The old content is cut away first, so bytes of a longer earlier file cannot
                // remain behind the new header and entries.
                stream.SetLength(0);
                header.Write(writer);
            }
        }

        public PackageHeader Header { get; set; }

        /// <summary>
        /// Appends the file named by the entry, packed with the header's method.
        /// </summary>
        public void Add(PackageEntry entry)
        {
            var source = new FileInfo(entry.Name);
            byte[] data;
            using (var input = source.OpenRead())
            using (var buffer = new MemoryStream())
            {
                // The GZipStream is built with leaveOpen, so disposing it flushes the last
                // compressed block into buffer without closing buffer. When the method is not
                // Frame, packed is buffer itself and the inner using disposes it, but
                // MemoryStream.ToArray still returns the bytes after disposal.
                using (Stream packed = Header.Method == PackageCompressionMethod.Frame ? new GZipStream(buffer, CompressionMode.Compress, true) : buffer)
                {
                    input.CopyTo(packed);
                }

                data = buffer.ToArray();
            }

            // FileSize is the unpacked source length and CompressedSize the bytes actually stored;
            // without Frame packing the two are equal.
            entry.FileSize = (int)source.Length;
            entry.CompressedSize = data.Length;
            entry.DateTime = source.LastWriteTime;

            // Seeking to the end makes every entry go after all existing content, whatever
            // position earlier reads or writes left behind.
            stream.Position = stream.Length;
            entry.WriteToStream(writer);
            writer.Write(data);
            // Flush pushes the record and data through to the stream before the next Add or Remove
            // repositions it.
            writer.Flush();
        }

        /// <summary>
        /// Cuts the entry starting at <paramref name="offset"/> out of the file.
        /// </summary>
        public void Remove(int offset, PackageEntry entry)
        {
            // readPosition is the first byte after the entry's Size bytes. Example: offset 100,
            // Size 50 and length 300 move bytes 150..299 to 100..249, and the length becomes 250.
            long readPosition = offset + entry.Size;
            long writePosition = offset;
            // Copying forward in chunks never overwrites unread bytes, because writePosition
            // always stays Size bytes behind readPosition.
            var buffer = new byte[81920];
            while (readPosition < stream.Length)
            {
                stream.Position = readPosition;
                int read = stream.Read(buffer, 0, buffer.Length);
                stream.Position = writePosition;
                stream.Write(buffer, 0, read);
                readPosition += read;
                writePosition += read;
            }

            // The stale tail left after the last moved chunk is cut off here.
            stream.SetLength(writePosition);
        }

        public void CloseHeaders()
        {
            Header.Write(writer);
        }

        public void Dispose()
        {
            // Only the writer is disposed, not the stream. Clearing the field makes a second
            // Dispose call do nothing.
            writer?.Dispose();
            writer = null;
        }
    }
}
