/*
 * Reads a package laid out as a header of Header.Size bytes followed by entries stored back to
 * back. Each entry takes entry.Size bytes: its own header of HeaderSize bytes, then CompressedSize
 * bytes of data. The start of every entry is found by adding the sizes of all entries before it to
 * Header.Size, so methods that take an offset need the entry's real start. Data is gzip-compressed
 * when the header's method is Frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace BelneVel.DeploymentPackage.Implementation
{
    /// <summary>
    /// Reads the header and entries of a package file and extracts entries from it.
    /// </summary>
    internal class PackageReader : IDisposable
    {
        private readonly Stream stream;
        private readonly string packageName;
        private BinaryReader reader;

        public PackageReader(Stream stream, string packageName)
        {
            this.stream = stream ?? throw new ArgumentNullException(nameof(stream));
            this.packageName = packageName;
            // leaveOpen is true, so disposing the reader leaves the caller's stream open.
            reader = new BinaryReader(stream, Encoding.UTF8, true);
            // The header is read from the stream's current position, so the stream must be at the
            // package start.
            Header = PackageHeader.Read(reader);
        }

        public PackageHeader Header { get; }

        public List<PackageEntry> GetAllEntries()
        {
            var entries = new List<PackageEntry>();
            // Example: a Header.Size of 64 and entry sizes of 100 and 200 put the entries at 64
            // and 164. The position is set before each read, so reading an entry header does not
            // need to consume its data.
            long position = Header.Size;
            for (int i = 0; i < Header.NumberOfFiles; i++)
            {
                stream.Position = position;
                var entry = PackageEntry.CreateFromStream(reader);
                entries.Add(entry);
                position += entry.Size;
            }

            return entries;
        }

        public FileInfo Extract(PackageEntry entry, int offset, string path, bool useOriginalNameAsRelativePath)
        {
            // Rooted entry names are made relative because Path.Combine would discard path when
            // given a rooted second argument.
            string target = Path.Combine(path, useOriginalNameAsRelativePath ? GetRelativeName(entry.Name) : Path.GetFileName(entry.Name));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // FileMode.Create overwrites an existing file of the same name.
            using (var output = new FileStream(target, FileMode.Create, FileAccess.Write))
            using (var data = OpenData(entry, offset))
            {
                data.CopyTo(output);
            }

            // The time is set after the output stream is closed, so closing it does not replace
            // the entry's time.
            File.SetLastWriteTime(target, entry.DateTime);
            return new FileInfo(target);
        }

        public void ExtractAll(List<PackageEntry> entries, string path, bool useOriginalNameAsRelativePath)
        {
            // The offsets are only right if entries is the full list in package order. Skipping an
            // entry shifts every later offset.
            int offset = Header.Size;
            foreach (var entry in entries)
            {
                Extract(entry, offset, path, useOriginalNameAsRelativePath);
                offset += entry.Size;
            }
        }

        /// <summary>
        /// Unpacks every entry and compares its length with the recorded file size.
        /// </summary>
        public bool CheckPackage()
        {
            try
            {
                // Each entry is decompressed in full and its length compared with FileSize.
                long offset = Header.Size;
                foreach (var entry in GetAllEntries())
                {
                    long length = 0;
                    var buffer = new byte[81920];
                    using (var data = OpenData(entry, (int)offset))
                    {
                        int read;
                        while ((read = data.Read(buffer, 0, buffer.Length)) > 0) length += read;
                    }

                    if (length != entry.FileSize)
                        return false;

                    offset += entry.Size;
                }

                // The summed sizes must end exactly at the stream's end, so trailing bytes or a
                // short final entry fail the check.
                return offset == stream.Length;
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is ArgumentOutOfRangeException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            // The underlying stream is not closed. Setting the reader to null makes a second
            // Dispose do nothing.
            reader?.Dispose();
            reader = null;
        }

        private Stream OpenData(PackageEntry entry, int offset)
        {
            // Skips the entry's own header to reach its data.
            stream.Position = offset + entry.HeaderSize;
            // The data is read fully into memory. A short read means the package ends inside the
            // entry.
            var data = new MemoryStream(reader.ReadBytes(entry.CompressedSize));
            if (data.Length != entry.CompressedSize)
                throw new EndOfStreamException($"Package {packageName}: entry {entry.Name} is truncated.");

            // The compression method comes from the package header and applies to every entry; any
            // method other than Frame returns the stored bytes unchanged.
            return Header.Method == PackageCompressionMethod.Frame ? new GZipStream(data, CompressionMode.Decompress) : data;
        }

        private static string GetRelativeName(string name)
        {
            // Example: a name such as C:\dir\a.src has the root C:\ of length 3 removed, leaving
            // dir\a.src. A name with no root is returned unchanged.
            return Path.IsPathRooted(name) ? name.Substring(Path.GetPathRoot(name).Length) : name;
        }
    }
}
