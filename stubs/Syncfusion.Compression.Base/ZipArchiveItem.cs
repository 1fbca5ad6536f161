// Stand-in for the Syncfusion zip library (a commercial library not served as a package): only the members this code calls.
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
    }
}
