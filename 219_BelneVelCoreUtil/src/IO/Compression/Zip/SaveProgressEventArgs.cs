namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    using System;

    /// <summary>
    /// Raised by <see cref="ZipFile.Save(System.IO.Stream)"/>; setting <see cref="Cancel"/> stops the save after the current entry.
    /// </summary>
    public class SaveProgressEventArgs : EventArgs
    {
        public SaveProgressEventArgs(ZipProgressEventType eventType, ZipEntry currentEntry)
        {
            this.EventType = eventType;
            this.CurrentEntry = currentEntry;
        }

        public ZipProgressEventType EventType { get; private set; }

        public ZipEntry CurrentEntry { get; private set; }

        public bool Cancel { get; set; }
    }
}
