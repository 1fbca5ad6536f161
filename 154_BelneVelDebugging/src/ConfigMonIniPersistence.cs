/*
 * Reads and writes a list of variable descriptions as INI text through stream factories supplied
 * by the caller. Read scans the lines and collects key-value pairs into a dictionary per section.
 * Each finished section is turned into a description by Add. Write truncates the target stream and
 * writes every description as its own numbered section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Debugging.Watch;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Keeps variable descriptions in an INI file: one section per variable ([Variable1], [Variable2] ...) with the
    /// keys Name, Path, Group and DisplayName. Sections without a name are skipped when reading.
    /// </summary>
    public class ConfigMonIniPersistence : IVariableDescriptionPersistence
    {
        private readonly Func<Stream> openRead;
        private readonly Func<Stream> openWrite;

        /// <summary>
        /// Each factory is called once per Read or Write, and the stream it returns is disposed at
        /// the end of that call.
        /// </summary>
        public ConfigMonIniPersistence([NotNull] Func<Stream> openRead, [NotNull] Func<Stream> openWrite)
        {
            this.openRead = openRead ?? throw new ArgumentNullException(nameof(openRead));
            this.openWrite = openWrite ?? throw new ArgumentNullException(nameof(openWrite));
        }

        public IList<VariableDescription> Read()
        {
            var result = new List<VariableDescription>();
            Dictionary<string, string> section = null;
            using (var reader = new StreamReader(this.openRead(), Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    // Blank lines and lines starting with a semicolon are treated as comments and
                    // skipped.
                    if (line.Length == 0 || line.StartsWith(";"))
                    {
                        continue;
                    }

                    // Any bracketed line starts a new section whatever its text says, and the
                    // previous section is converted first. The header numbers written by Write are
                    // therefore never read back.
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        Add(result, section);
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        continue;
                    }

                    int equals = line.IndexOf('=');
                    // Lines before the first header are dropped, as are lines with no '=' or with
                    // '=' as their first character. A key repeated in one section keeps its last
                    // value, and keys match ignoring case.
                    if (section != null && equals > 0)
                    {
                        section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                    }
                }
            }

            // The last section has no following header to close it, so it is converted here after
            // the loop.
            Add(result, section);
            return result;
        }

        public void Write(IList<VariableDescription> descriptions)
        {
            using (var stream = this.openWrite())
            {
                // Truncating first keeps the leftover bytes of a longer earlier file from trailing
                // the new content.
                stream.SetLength(0);
                // UTF8Encoding(false) writes the text without a byte order mark.
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                {
                    int index = 1;
                    foreach (var description in descriptions)
                    {
                        writer.WriteLine("[Variable{0}]", index++);
                        writer.WriteLine("Name={0}", description.Name);
                        writer.WriteLine("Path={0}", description.Path);
                        writer.WriteLine("Group={0}", description.Group);
                        // An empty display name is omitted here, and Add reads a missing or empty
                        // one back as null, so both round-trip to null.
                        if (!string.IsNullOrEmpty(description.DisplayName))
                        {
                            writer.WriteLine("DisplayName={0}", description.DisplayName);
                        }

                        writer.WriteLine();
                    }
                }
            }
        }

        private static void Add(List<VariableDescription> result, Dictionary<string, string> section)
        {
            // A section without a non-empty Name produces no description. Other missing keys are
            // passed to VariableDescription as null.
            if (section == null || !section.TryGetValue("Name", out string name) || string.IsNullOrEmpty(name))
            {
                return;
            }

            section.TryGetValue("Path", out string path);
            section.TryGetValue("Group", out string group);
            section.TryGetValue("DisplayName", out string displayName);
            result.Add(new VariableDescription(name, path, group) { DisplayName = string.IsNullOrEmpty(displayName) ? null : displayName });
        }
    }
}
