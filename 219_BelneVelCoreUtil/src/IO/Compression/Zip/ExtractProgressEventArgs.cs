namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    /// <summary>
    /// Raised by <see cref="ZipFile.ExtractAll(string, ExtractExistingFileAction)"/> before each entry is extracted.
    /// </summary>
    public class ExtractProgressEventArgs : ZipProgressEventArgs
    {
        public ExtractProgressEventArgs(ZipEntry currentEntry, int entriesExtracted, int entriesTotal)
            : base(ZipProgressEventType.Extracting_BeforeExtractEntry, currentEntry, entriesTotal)
        {
            this.EntriesExtracted = entriesExtracted;
        }

        /// <summary>How many entries were extracted before this one.</summary>
        public int EntriesExtracted { get; private set; }
    }
}
