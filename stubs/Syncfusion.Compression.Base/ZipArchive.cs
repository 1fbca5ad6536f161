// Stand-in for the Syncfusion zip library (a commercial library not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Syncfusion.Compression.Zip
{
    /// <summary>
    /// A zip archive read from a stream; its items in archive order. Reading is done by the .NET zip reader.
    /// </summary>
    public class ZipArchive
    {
        private readonly List<ZipArchiveItem> items = new List<ZipArchiveItem>();
        private System.IO.Compression.ZipArchive archive;

        /// <summary>Gets the number of items.</summary>
        public int Count => this.items.Count;

        /// <summary>Gets the item at an index, in archive order.</summary>
        public ZipArchiveItem this[int index] => this.items[index];

        /// <summary>Reads the archive's directory from a stream; with closeStream the stream is closed with the archive.</summary>
        public void Open(Stream stream, bool closeStream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            this.Close();
            this.archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read, !closeStream);
            this.items.AddRange(this.archive.Entries.Select(e => new ZipArchiveItem(e)));
        }

        /// <summary>Releases the archive (and its stream when it was opened with closeStream).</summary>
        public void Close()
        {
            this.items.Clear();
            this.archive?.Dispose();
            this.archive = null;
        }
    }
}
