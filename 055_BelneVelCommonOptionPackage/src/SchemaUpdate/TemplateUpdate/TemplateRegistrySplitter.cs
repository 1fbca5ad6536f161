/*
 * Splits .reg-style text into entries, and offers filtered views by the kind of header. Each entry
 * is a list that starts at a line beginning with "[" and holds the lines up to the next such line.
 * Instances come from FromFiles, which concatenates the files, or from FromLines.
 * TemplateRegistryFileParser queries the template, template list and DisabledUserLevel entries
 * from one instance, so the split happens only once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.TemplateUpdate
{
    internal class TemplateRegistrySplitter
    {
        private const string DisabledUserLevelEndSubKey = "DisabledUserLevel]";
        /// <summary>
        /// SplitToRegistryEntries returns a materialized list, so repeated queries walk the same
        /// List instances.
        /// </summary>
        private readonly IEnumerable<List<string>> registryEntries;

        private TemplateRegistrySplitter(IEnumerable<List<string>> registryEntries)
        {
            this.registryEntries = registryEntries;
        }

        internal static TemplateRegistrySplitter FromFiles(IEnumerable<string> registryFiles)
        {
            return new TemplateRegistrySplitter(SplitToRegistryEntries(ReadAllFiles(registryFiles)));
        }

        internal static TemplateRegistrySplitter FromLines(IEnumerable<string> lines)
        {
            return new TemplateRegistrySplitter(SplitToRegistryEntries(lines));
        }

        internal IEnumerable<List<string>> GetDisabledUserLevelEntries()
        {
            return registryEntries.Where(entry =>
            {
                if (entry.Count == 0) return false;
                var header = entry.ElementAt(0);
                var matches = TemplateRegularExpressions.DisabledUserLevelKeyRegex.Match(header);
                return matches.Success;
            });
        }

        /// <summary>
        /// Returns all lines, header included, of the first entry that contains a line exactly
        /// equal to the key with its trailing "]" removed plus "\DisabledUserLevel]". For example,
        /// "[A\B]" looks for "[A\B\DisabledUserLevel]". The comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        internal IEnumerable<string> GetDisabledUserLevelEntries(string templateRegistryKey)
        {
            var disabledUserLevelRegistryEntries = registryEntries.FirstOrDefault(entry =>
            {
                var regKeyTrimmed = templateRegistryKey.TrimEnd(']');
                return entry.FirstOrDefault(l => l.Equals("{0}\\{1}".FormatInvariant(regKeyTrimmed, DisabledUserLevelEndSubKey))) != null;
            });

            return disabledUserLevelRegistryEntries ?? Enumerable.Empty<string>();
        }

        internal IEnumerable<List<string>> GetTemplateEntries()
        {
            return registryEntries.Where(entry =>
            {
                if (entry.Count == 0) return false;
                var header = entry.ElementAt(0);
                var matches = TemplateRegularExpressions.TemplateKeyRegex.Match(header);
                return matches.Success;
            });
        }

        internal IEnumerable<List<string>> GetTemplateListEntries()
        {
            return registryEntries.Where(entry =>
            {
                if (entry.Count == 0) return false;
                var header = entry.ElementAt(0);
                var matches = TemplateRegularExpressions.TemplateListKeyRegex.Match(header);
                return matches.Success;
            });
        }
        
        private static IEnumerable<string> ReadAllFiles(IEnumerable<string> registryFiles)
        {
            var allLines = new List<string>();
            // File.ReadAllLines throws for a missing or unreadable file, which aborts the whole
            // read.
            foreach (var lines in registryFiles.Select(System.IO.File.ReadAllLines))
            {
                allLines.AddRange(lines);
                // The "[]" line after each file starts a separator entry. Lines of the next file
                // that come before its first header then join this entry rather than the previous
                // file's last entry.
                allLines.Add("[]");
            }
            return allLines;
        }

        private static IEnumerable<List<string>> SplitToRegistryEntries(IEnumerable<string> allLines)
        {
            var entries = new List<List<string>>();
            List<string> currentEntry = null;
            foreach (var line in allLines)
            {
                // Empty lines are skipped, but whitespace-only lines are kept in the current
                // entry.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // Leading whitespace is ignored when a header is detected, but the line is stored
                // untrimmed.
                if (line.TrimStart().StartsWith("["))
                {
                    currentEntry = new List<string>();
                    entries.Add(currentEntry);
                }

                // Lines before the first header belong to no entry and are dropped.
                if (currentEntry != null)
                {
                    currentEntry.Add(line);
                }
            }

            return entries;
        }
    }
}
