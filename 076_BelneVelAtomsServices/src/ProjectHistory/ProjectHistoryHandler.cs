/*
 * Stores and reads back the project history as plain text files, one per entry, in a folder next
 * to the project file named by the object store's solution. Each file name starts with a
 * fixed-width time stamp, so ordering by name also orders by time, and GetHistory parses that
 * prefix back to filter by age. One handler is cached for the last object store asked for, and a
 * call with another store replaces it. When no project file is known, writing does nothing and
 * reading returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.ProjectHistory
{
    /// <summary>
    /// Keeps the history of the open project as one text file per entry in the folder "History"
    /// beside the project file; the file name holds the time stamp and the title.
    /// </summary>
    internal class ProjectHistoryHandler : IProjectHistory
    {
        private const string HistoryFolderName = "History";
        private const string TimestampFormat = "yyyyMMddHHmmssfff";

        private static ProjectHistoryHandler instance;

        private readonly IObjectStore objectStore;

        private ProjectHistoryHandler(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        public static IProjectHistory GetInstance(IObjectStore objectStore)
        {
            // Asking with a different store replaces the cached handler, while callers that kept
            // the earlier one still write to the old store's folder.
            if (instance == null || instance.objectStore != objectStore)
                instance = new ProjectHistoryHandler(objectStore);
            return instance;
        }

        public void AddEntry(HistoryEntry entry)
        {
            DirectoryInfo folder = GetHistoryFolder();
            if (folder == null)
                return;
            folder.Create();
            // Characters not allowed in file names become underscores, so a title "A/B" is stored
            // as "A_B"; a null title gives an empty one.
            string title = string.Concat((entry.Title ?? string.Empty).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            // The name is the 17-digit stamp, an underscore, the cleaned title and ".txt";
            // GetHistory splits it again at the same place.
            string fileName = entry.Timestamp.ToString(TimestampFormat, CultureInfo.InvariantCulture) + "_" + title + ".txt";
            File.WriteAllText(Path.Combine(folder.FullName, fileName), entry.Content ?? string.Empty);
        }

        public void ExtractHistory(DirectoryInfo target)
        {
            target.Create();
            DirectoryInfo folder = GetHistoryFolder();
            if (folder == null || !folder.Exists)
                return;
            foreach (FileInfo file in folder.GetFiles())
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
        }

        public IList<HistoryEntry> GetHistory(TimeSpan period = default(TimeSpan))
        {
            var entries = new List<HistoryEntry>();
            DirectoryInfo folder = GetHistoryFolder();
            if (folder == null || !folder.Exists)
                return entries;
            // A zero period, the default, means no age limit; otherwise only entries stamped
            // within the period before the local current time are returned.
            DateTime oldest = period == TimeSpan.Zero ? DateTime.MinValue : DateTime.Now - period;
            foreach (FileInfo file in folder.GetFiles("*.txt").OrderBy(f => f.Name))
            {
                string name = Path.GetFileNameWithoutExtension(file.Name);
                // Files whose name is not longer than the stamp, or whose first 17 characters are
                // no valid stamp, are skipped instead of causing a failure.
                if (name.Length <= TimestampFormat.Length
                    || !DateTime.TryParseExact(name.Substring(0, TimestampFormat.Length), TimestampFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime timestamp)
                    || timestamp < oldest)
                    continue;
                // The title is whatever follows the stamp and its separator, so underscores put in
                // for invalid characters stay in it.
                entries.Add(new HistoryEntry(name.Substring(TimestampFormat.Length + 1), File.ReadAllText(file.FullName), timestamp));
            }
            return entries;
        }

        private DirectoryInfo GetHistoryFolder()
        {
            string projectFile = this.objectStore?.Solution?.ConnectionString;
            if (string.IsNullOrEmpty(projectFile))
                return null;
            // The folder is "History" beside the project file; a relative connection string is
            // first resolved against the current directory.
            return new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(projectFile)), HistoryFolderName));
        }
    }
}
