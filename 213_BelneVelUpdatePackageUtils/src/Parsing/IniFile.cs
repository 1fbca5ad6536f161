/*
 * Turns ini text into an ordered list of sections, each holding its key/value elements in file
 * order. FromString reads the text line by line and keeps a running current section that each key
 * line is added to. TryGetValue searches the sections in file order, so a section name that
 * appears twice is read as two separate sections.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BelneVel.Update.PackageUtils.Parsing
{
    /// <summary>
    /// Parsed ini text: "[Section]" headers, "key=value" lines, comments starting with ';' or '#'.
    /// Section and key names compare case-insensitively; values are trimmed and may be quoted.
    /// </summary>
    public class IniFile
    {
        private readonly List<IniFileSection> sections = new List<IniFileSection>();

        /// <summary>
        /// Throws FormatException for a line that is neither a section header, a key=value pair,
        /// a comment nor blank, and for a key outside any section.
        /// </summary>
        public static IniFile FromString(string content)
        {
            if (content == null) throw new ArgumentNullException(nameof(content));
            var iniFile = new IniFile();
            IniFileSection section = null;
            // Counts every line, including blank and comment lines, so the numbers in error
            // messages match the text and start at 1.
            var lineNumber = 0;
            using (var reader = new StringReader(content))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lineNumber++;
                    var text = line.Trim();
                    // Comments are recognised only at the start of a trimmed line, so in "a=1 ;x"
                    // the value is "1 ;x".
                    if (text.Length == 0 || text.StartsWith(";") || text.StartsWith("#")) continue;

                    if (text.StartsWith("["))
                    {
                        // "[]" fails the length check, but "[ ]" passes and gives a section with
                        // an empty name.
                        if (!text.EndsWith("]") || text.Length < 3)
                            throw new FormatException($"Invalid section header in line {lineNumber}: '{line}'.");
                        section = new IniFileSection(text.Substring(1, text.Length - 2).Trim());
                        iniFile.sections.Add(section);
                        continue;
                    }

                    var separator = text.IndexOf('=');
                    // Rejects lines with no '=' and lines whose key would be empty ("=x"). Only
                    // the first '=' splits the line, so "a=b=c" gives key "a" and value "b=c".
                    if (separator <= 0)
                        throw new FormatException($"Invalid line {lineNumber}: '{line}'.");
                    if (section == null)
                        throw new FormatException($"The key in line {lineNumber} is not inside a section.");

                    var value = text.Substring(separator + 1).Trim();
                    // Quotes are stripped only when they are at both ends. Spaces inside them
                    // stay, so "\" x \"" gives " x ".
                    if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
                        value = value.Substring(1, value.Length - 2);
                    section.Elements.Add(new IniFileElement(text.Substring(0, separator).Trim(), value));
                }
            }

            return iniFile;
        }

        public bool TryGetValue(string sectionName, string key, out string value)
        {
            foreach (var section in sections)
            {
                // The first section with a matching name that holds the key wins.
                if (string.Equals(section.Name, sectionName, StringComparison.OrdinalIgnoreCase) &&
                    section.TryGetValue(key, out value))
                {
                    return true;
                }
            }

            value = null;
            return false;
        }
    }
}
