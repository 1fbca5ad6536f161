using System;

namespace BelneVel.AFApplicationCore.Reporting
{
    /// <summary>
    /// Stellt die Information zu einem Datenblatt bzw. Datei für die ReportingController-Klasse bereit.
    /// 
    /// <para>
    /// See <see cref="ReportingController"/>.
    /// </para>
    /// </summary>
    public class FileData
    {
        /// <summary>
        /// Immutable snapshot of one file; values are not refreshed if the file changes.
        /// </summary>
        private readonly DateTime creationTime;
        private readonly long size;
        private readonly string path;

        public FileData(DateTime creationTime, long size, string path)
        {
            this.creationTime = creationTime;
            this.size = size;
            this.path = path;
        }

        public DateTime CreationTime
        {
            get { return creationTime; }
        }

        public long Size
        {
            get { return size; }
        }

        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// Path is used so lists of files are readable in logs and debugging.
        /// </summary>
        public override string ToString()
        {
            return Path;
        }
    }
}
