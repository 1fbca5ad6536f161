/*
 * Reads a user-text file into a key-to-value dictionary. Each trimmed line is split at its first
 * separator, which is a space for .txt files and a semicolon otherwise. The key is converted by
 * ImportTranslator and the trimmed rest becomes the value. A line with no separator after at least
 * one character is skipped, and a repeated key keeps its first value and raises DuplicateEntry
 * instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using JetBrains.Annotations;
using BelneVel.AtomsServices.DocumentProviders;

namespace BelneVel.AtomsServices.UserTexts
{
    class UserTextParser : IDisposable
    {
        public event EventHandler<UserTextEventArgs> DuplicateEntry;

        /// <summary>
        /// The exporter uses this method, so both sides pick the separator from the extension in
        /// the same way.
        /// </summary>
        public static char ComputeSplitCharacter([NotNull] string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (path.EndsWith(".txt", StringComparison.InvariantCultureIgnoreCase))
            {
                return ' ';
            }

            return ';';
        }

        public IDictionary<string, string> ParseFile([NotNull] string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            var vkrcEntries = new Dictionary<string, string>();
            var splitCharacter = Path.GetExtension(fileName).ToLowerInvariant().Equals(".txt") ? ' ' : ';';

            using (var reader = FileReader.OpenFile(fileName, Encoding.Default))
            {
                // Peek returns -1 at the end of the stream, which ends the loop.
                while (reader.Peek() > 0)
                {
                    string line = reader.ReadLine();
                    if (line != null)
                    {
                        line = line.Trim();
                        int separator = line.IndexOf(splitCharacter);
                        // A separator at index 1 or later guarantees a non-empty key. For example,
                        // "ANAE3;Gripper open" gives key "ANAIN3" with value "Gripper open", while
                        // ";x" is ignored.
                        if (separator >= 1)
                        {
                            string key = ImportTranslator.TranslateKey(line.Substring(0, separator));
                            string value = line.Substring(separator + 1).Trim();

                            // Keys are compared after translation, so "ANAE3" and "ANAIN3" in one
                            // file count as duplicates.
                            if (!vkrcEntries.ContainsKey(key))
                            {
                                vkrcEntries.Add(key, value);
                            }
                            else
                            {
                                this.DuplicateEntry?.Invoke(this, new UserTextEventArgs(key, value));
                            }
                        }
                    }
                }
            }

            return vkrcEntries;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the event drops every handler, including those added through
                // UserTextImporter.DuplicateEntry.
                DuplicateEntry = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
