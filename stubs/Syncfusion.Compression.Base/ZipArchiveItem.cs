// Stand-in for the Syncfusion zip library (a commercial library not served as a package): only the members this code calls.
using System.IO;

namespace Syncfusion.Compression.Zip
{
    /// <summary>One item (file or folder) of a <see cref="ZipArchive"/>.</summary>
    public class ZipArchiveItem
    {
        private readonly System.IO.Compression.ZipArchiveEntry entry;

        internal ZipArchiveItem(System.IO.Compression.ZipArchiveEntry entry)
        {
            this.entry = entry;
        }

        /// <summary>Gets the item's full name inside the archive ('/' separated).</summary>
        public string ItemName => this.entry.FullName;

        /// <summary>Gets the item's uncompressed size.</summary>
        public long OriginalSize => this.entry.Length;

        /// <summary>Gets a stream reading the item's content.</summary>
        public Stream DataStream => this.entry.Open();
    }
}
