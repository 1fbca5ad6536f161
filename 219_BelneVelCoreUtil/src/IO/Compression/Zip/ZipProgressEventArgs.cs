namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    using System;

    /// <summary>
    /// Progress of reading or extracting a zip file; setting <see cref="Cancel"/> stops after the current entry.
    /// </summary>
    public class ZipProgressEventArgs : EventArgs
    {
        public ZipProgressEventArgs(ZipProgressEventType eventType, ZipEntry currentEntry, int entriesTotal)
        {
            this.EventType = eventType;
            this.CurrentEntry = currentEntry;
            this.EntriesTotal = entriesTotal;
        }

        public ZipProgressEventType EventType { get; private set; }

        public ZipEntry CurrentEntry { get; private set; }

        public int EntriesTotal { get; private set; }

        public bool Cancel { get; set; }
    }
}
