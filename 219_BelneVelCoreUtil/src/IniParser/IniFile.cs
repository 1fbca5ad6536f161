/*
 * Holds an INI document as a list of line elements so it can be written back line for line.
 * FromStream sorts the reader's elements into a header list and sections, and each section keeps
 * its own lines. Lookups go through the name indexer, which compares names by the shared settings'
 * case rule. Saving and ToString join the header and sections again, leaving out the start line of
 * a leading unnamed section.
 */
namespace BelneVel.CoreUtil.IniParser
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// An INI file: [section] headers with key=value lines; lines starting with ';' or '#' are
    /// comments. Section and key names are case-insensitive; values are trimmed.
    /// </summary>
    public class IniFile : IIniFile
    {
        /// <summary>
        /// Kept in file order; parsing adds every section start, so a repeated name gives two
        /// entries and the indexer finds the first.
        /// </summary>
        private readonly List<IniFileSection> sections = new List<IniFileSection>();

        /// <summary>
        /// Lines before the first section start or value, such as leading comments.
        /// </summary>
        private readonly List<IniFileElement> header = new List<IniFileElement>();

        private readonly IniFileSettingsInstance settings;

        public IniFile()
            : this(new IniFileSettingsInstance())
        {
        }

        private IniFile(IniFileSettingsInstance settings)
        {
            this.settings = settings;
        }

        public IniFileSection this[string sectionName] => this.sections.FirstOrDefault(s => this.Same(s.Name, sectionName));

        public static IniFile FromFile(string path)
        {
            return FromFile(path, null);
        }

        public static IniFile FromFile(string path, Encoding encoding)
        {
            // Without an encoding, Encoding.Default is used unless a byte order mark says
            // otherwise; the reader is disposed once parsed.
            using (var reader = new IniFileReader(new StreamReader(path, encoding ?? Encoding.Default, true), new IniFileSettingsInstance()))
            {
                return FromStream(reader);
            }
        }

        public static IniFile FromString(string content)
        {
            return FromStream(new IniFileReader(new StringReader(content ?? string.Empty), new IniFileSettingsInstance()));
        }

        /// <summary>
        /// Reads the file; values before the first section belong to the section with the empty name.
        /// </summary>
        public static IniFile FromStream(IniFileReader reader)
        {
            var file = new IniFile(reader.Settings);
            IniFileSection current = null;
            foreach (var element in reader.ReadElementsToEnd())
            {
                // Example: "; c", "a=1", "[s]" puts "; c" in the header, "a=1" in a new unnamed
                // section, and opens section s.
                if (element is IniFileSectionStart start)
                {
                    current = new IniFileSection(start, file.settings);
                    file.sections.Add(current);
                }
                else if (current == null && element is IniFileValue)
                {
                    // No section exists yet at this point, so this always creates the unnamed
                    // section, first in the list; later comments then join it.
                    current = file.GetOrAddSection(string.Empty);
                    current.Elements.Add(element);
                }
                else
                {
                    (current?.Elements ?? file.header).Add(element);
                }
            }

            return file;
        }

        public bool ContainsSection(string sectionName) => this[sectionName] != null;

        public IniFileSection GetOrAddSection(string sectionName)
        {
            var section = this[sectionName];
            if (section == null)
            {
                // A section added in code gets a synthesized "[name]" start line.
                section = new IniFileSection(new IniFileSectionStart("[" + sectionName + "]", sectionName), this.settings);
                this.sections.Add(section);
            }

            return section;
        }

        public string[] GetSectionNames() => this.sections.Select(s => s.Name).ToArray();

        /// <summary>
        /// The lines of the section after its start line (comments included); null when there is no such section.
        /// </summary>
        public IEnumerable<IniFileElement> GetElementsOfSection(string sectionName)
        {
            // A copy, so callers cannot change the section's lines through it.
            return this[sectionName]?.Elements.ToList();
        }

        public bool TryGetValue(string sectionName, string key, out string value)
        {
            value = this[sectionName]?[key];
            return value != null;
        }

        public void Save(string path)
        {
            using (var writer = new IniFileWriter(path))
            {
                this.Save(writer);
            }
        }

        public void Save(IniFileWriter writer)
        {
            writer.WriteElements(this.GetAllElements());
        }

        public override string ToString()
        {
            return string.Concat(this.GetAllElements().Select(e => e.Line + Environment.NewLine));
        }

        private IEnumerable<IniFileElement> GetAllElements()
        {
            // The unnamed first section came from values above any header, so its "[]" start line
            // is left out and they are written back where they were; an unnamed section anywhere
            // else keeps its start line.
            return this.header.Concat(this.sections.SelectMany(s => (s.Name.Length == 0 && s == this.sections[0] ? Enumerable.Empty<IniFileElement>() : new IniFileElement[] { s.Start }).Concat(s.Elements)));
        }

        private bool Same(string a, string b) => string.Equals(a, b, this.settings.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
    }
}
