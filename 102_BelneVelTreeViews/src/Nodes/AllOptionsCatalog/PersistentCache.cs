/*
 * Keeps key/value answers in a dictionary between sessions. Load fills it from the file,
 * TryGetValue and Add read and change it, and Save writes all pairs back, one "key TAB value" line
 * each.
 */
namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Key/value answers kept in a text file (one "key TAB value" line each) between sessions.
    /// </summary>
    internal class PersistentCache
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Reads the file; a missing or unreadable file gives an empty cache.</summary>
        public static PersistentCache Load(string path)
        {
            var cache = new PersistentCache();
            try
            {
                if (File.Exists(path))
                {
                    foreach (var line in File.ReadAllLines(path))
                    {
                        // The last tab splits each line, so keys may contain tabs: "a\tb\tTrue"
                        // gives key "a\tb" and value true. Lines with no tab, an empty key (tab at
                        // position 0) or a value that is not a boolean are skipped.
                        int tab = line.LastIndexOf('\t');
                        if (tab > 0 && bool.TryParse(line.Substring(tab + 1), out bool value))
                        {
                            cache.values[line.Substring(0, tab)] = value;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            return cache;
        }

        /// <summary>
        /// A missing key returns false and leaves value null.
        /// </summary>
        public bool TryGetValue(string key, out object value) => this.values.TryGetValue(key, out value);

        /// <summary>
        /// An existing key is overwritten.
        /// </summary>
        public void Add(string key, object value) => this.values[key] = value;

        public void Save(string path)
        {
            // The target folder is created first, so saving to a new location works.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var lines = new List<string>();
            foreach (var pair in this.values)
            {
                // Values are written with their ToString text; Load reads back only text that
                // parses as a boolean ("True"/"False"), so any other value is lost on reload.
                lines.Add(pair.Key + "\t" + pair.Value);
            }

            File.WriteAllLines(path, lines);
        }
    }
}
