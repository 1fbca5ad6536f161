namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    /// <summary>
    /// Raised by <see cref="ZipFile.Read(string, ReadOptions)"/> before each entry is read.
    /// </summary>
    public class ReadProgressEventArgs : ZipProgressEventArgs
    {
        public ReadProgressEventArgs(ZipEntry currentEntry, int entriesTotal)
            : base(ZipProgressEventType.Reading_BeforeReadEntry, currentEntry, entriesTotal)
        {
        }
    }
}
