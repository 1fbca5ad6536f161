using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BelneVel.BackupManagerService.Interfaces;

namespace BelneVel.BackupManagerService.Implementation
{
    /// <summary>
    ///     Provides cross process communication capabilities
    ///     on the same machine by using a shared file in the
    ///     user-profile directory.
    /// </summary>
    public class CrossProcessStorage : ICrossProcessStorage
    {
        /// <summary>
        /// Holds process ids mapped to their Guids; it is reloaded from the shared file before each
        /// change, so other processes' entries are kept.
        /// </summary>
        private readonly string file;
        private readonly Dictionary<string, Guid> dict = new Dictionary<string, Guid>();
        private int HoursBeforeClearingOut;
        /// <summary>
        ///     Constructs a new instance.
        /// </summary>
        public CrossProcessStorage(int hoursBeforeClearingOut)
        {
            // With DateTime.MaxValue the elapsed time is negative, so ClearIfNoAccess never clears
            // until a real change time is set or loaded.
            LastChange = DateTime.MaxValue; // Do never delete!
            HoursBeforeClearingOut = hoursBeforeClearingOut;
            file = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            file = Path.Combine(file, "BelneVel GmbH\\BackupManager\\backupstorage.dat");
        }

        /// <summary>
        ///     Removes an entry from the list.
        /// </summary>
        /// <param name="value"></param>
        public void RemoveValue(Guid value)
        {
            LoadState();
            // Wraps the pair in a nullable so that "not found" gives null instead of a default
            // pair.
            var exists = dict.Where(e => e.Value == value).Select(e => new KeyValuePair<string,Guid>?(e)).FirstOrDefault();
            if (exists.HasValue)
            {
                dict.Remove(exists.Value.Key);
            }
            SaveState();
        }

        /// <summary>
        ///     Adds an entry to the list and creates an associated guid.
        /// </summary>
        /// <param name="id">Process Id</param>
        /// <returns>Guid or Guid.Empty when the key already exists.</returns>
        public Guid AddValue(string id)
        {
            LoadState();
            // Runs after LoadState, so the age is measured against the change time stored in the
            // file.
            ClearIfNoAccess();
            LastChange = DateTime.Now; // No delete before the configured hours have passed.
            if (dict.ContainsKey(id))
            {
                // The state is not saved here, so the file keeps its old change time.
                return Guid.Empty;
            }
            dict.Add(id, Guid.NewGuid());
            SaveState();
            return dict[id];
        }

        /// <summary>
        ///     Checks if the list contains an entry.
        /// </summary>
        /// <param name="id">Process Id</param>
        /// <returns>True when found otherwise false.</returns>
        public bool ContainsId(string id)
        {
            // Reloads the shared file first, so entries added by other processes are seen.
            LoadState();
            return dict.ContainsKey(id);
        }

        /// <summary>
        ///     Deletes the shared file. This method is for unit tests only.
        /// </summary>
        public void Reset()
        {
            File.Delete(file);
        }

        /// <summary>
        ///     Gets the DateTime of the last change.
        /// </summary>
        public DateTime LastChange { get; private set; }

        /// <summary>
        /// Example: with hoursBeforeClearingOut = 24 and a last change 25 hours ago, all entries
        /// are dropped before the new one is added.
        /// </summary>
        private void ClearIfNoAccess()
        {
            // Entries are removed automatically when no change has occured for the configured number of hours.
            if ((DateTime.Now - LastChange).TotalHours > HoursBeforeClearingOut)
            {
                dict.Clear();
            }
        }

        private void LoadState()
        {
            if (!File.Exists(file))
            {
                return;
            }
            // Layout: change time as Int64 ticks, entry count as Int32, then key and Guid string
            // pairs. It must match SaveState.
            using (var s = File.OpenRead(file))
            {
                using (var r = new BinaryReader(s))
                {
                    // Cleared only when the file exists; without a file the in-memory entries stay
                    // as they are.
                    dict.Clear();
                    var lastChange = r.ReadInt64();
                    LastChange = new DateTime(lastChange);
                    for (var i = r.ReadInt32(); i > 0; i--)
                    {
                        var key = r.ReadString();
                        var value = r.ReadString();
                        dict.Add(key, new Guid(value));
                    }
                }
            }
        }

        private void SaveState()
        {
            if (!Directory.Exists(Path.GetDirectoryName(file)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
            }
            // File.Create truncates the file and rewrites it in full on every save.
            using (var s = File.Create(file))
            {
                using (var w = new BinaryWriter(s))
                {
                    w.Write(LastChange.Ticks);
                    w.Write(dict.Count);
                    foreach (var key in dict.Keys)
                    {
                        w.Write(key);
                        w.Write(dict[key].ToString());
                    }
                }
            }
        }
    }
}
