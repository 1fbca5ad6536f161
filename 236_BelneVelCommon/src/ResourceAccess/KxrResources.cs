/*
 * Merges the KXR files of the registered directories into one cache from module and key to texts
 * by language, and looks up a text for a culture. The cache is rebuilt under a lock whenever the
 * registered directory count differs from the count it was built from. The culture search then
 * runs on the entry that was found, after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Common.Configuration;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// The texts of the KXR files (*.kxr) in the directories registered with the application environment:
    /// &lt;resources xml:lang&gt;&lt;module name&gt;&lt;uiText|message key&gt;&lt;text xml:lang&gt;.
    /// Read again whenever another directory has been registered.
    /// </summary>
    internal static class KxrResources
    {
        private static readonly XNamespace Xml = XNamespace.Xml;
        private static readonly object sync = new object();
        /// <summary>
        /// Inner dictionaries compare language names without regard to case.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> texts; // "module\nkey" -> lang -> text
        /// <summary>
        /// Starts at -1 so that it differs from any real count.
        /// </summary>
        private static int loadedDirectoryCount = -1;

        public static string GetText(string module, string key, CultureInfo culture)
        {
            Dictionary<string, string> byLanguage;
            lock (sync)
            {
                var directories = ApplicationEnvironment.KxrDirectories;
                if (texts == null || loadedDirectoryCount != directories.Count)
                {
                    // If a file fails to load, the exception leaves both texts and the count
                    // unchanged, so the next call tries again.
                    texts = Load(directories);
                    loadedDirectoryCount = directories.Count;
                }
                if (!texts.TryGetValue(module + "\n" + key, out byLanguage))
                {
                    return null;
                }
            }

            // Walks the parent cultures, for example de-AT, then de, then the invariant culture,
            // whose empty name matches texts stored without a language.
            for (var c = culture; c != null; c = c.Parent)
            {
                string text;
                if (byLanguage.TryGetValue(c.Name, out text))
                {
                    return text;
                }
                // The invariant culture is its own parent, so the loop would never end without
                // this stop.
                if (c.Equals(CultureInfo.InvariantCulture))
                {
                    break;
                }
            }
            string fallback;
            // With no culture match it falls back to English, then to any text; a null culture
            // skips the loop and comes straight here.
            return byLanguage.TryGetValue("en", out fallback) ? fallback : byLanguage.Values.FirstOrDefault();
        }

        private static Dictionary<string, Dictionary<string, string>> Load(IEnumerable<string> directories)
        {
            var result = new Dictionary<string, Dictionary<string, string>>(StringComparer.Ordinal);
            // Directories that no longer exist are skipped; a file read later overrides earlier
            // texts for the same module, key and language.
            foreach (var directory in directories.Where(Directory.Exists))
            {
                foreach (var file in Directory.GetFiles(directory, "*.kxr"))
                {
                    XElement root = XDocument.Load(file).Root;
                    string fileLanguage = (string)root.Attribute(Xml + "lang") ?? string.Empty;
                    foreach (var module in root.Elements().Where(e => e.Name.LocalName == "module"))
                    {
                        string moduleName = (string)module.Attribute("name");
                        foreach (var entry in module.Elements().Where(e => e.Attribute("key") != null))
                        {
                            string id = moduleName + "\n" + (string)entry.Attribute("key");
                            Dictionary<string, string> byLanguage;
                            if (!result.TryGetValue(id, out byLanguage))
                            {
                                result[id] = byLanguage = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            }
                            foreach (var text in entry.Elements().Where(e => e.Name.LocalName == "text"))
                            {
                                // A text without xml:lang takes the file's language, and one in a
                                // file without it is stored under the empty name.
                                byLanguage[(string)text.Attribute(Xml + "lang") ?? fileLanguage] = text.Value;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
