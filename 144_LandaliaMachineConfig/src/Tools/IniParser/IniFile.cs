/*
 * Turns the lines an IniFileReader yields into a header, an ordered list of sections and a foot,
 * and writes them back in that order through ToString or Save. A model is built only by
 * FromStream; callers then query, delete, merge or reformat sections. All name matching goes
 * through Same and follows IniFileSettings.CaseSensitive as set at the time of each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Landalia.MachineConfig.Tools.IniParser
{
    /// <summary>
    /// An INI file: "[section]" lines, "key=value" lines, comment (';', '#') and blank lines, written back as read.
    /// The lines before the first section are the header, the comment and blank lines after the last value the foot.
    /// </summary>
    public class IniFile : IIniFile
    {
        /// <summary>
        /// Sections in file order; several sections of one name can coexist until UnifySections
        /// merges them.
        /// </summary>
        private readonly List<IniFileSection> sections = new List<IniFileSection>();

        public string Header { get; set; }

        public string Foot { get; set; }

        /// <summary>
        /// With duplicate names only the first section is found; null when there is none.
        /// </summary>
        public IniFileSection this[string sectionName] => this.sections.FirstOrDefault(s => Same(s.Name, sectionName));

        public static IniFile FromStream(IniFileReader reader)
        {
            var file = new IniFile();
            var header = new List<string>();
            // Stays null until the first section start, so earlier lines go to the header.
            IniFileSection current = null;
            foreach (var element in reader.ReadElementsToEnd())
            {
                if (element is IniFileSectionStart start)
                {
                    current = new IniFileSection(start);
                    file.sections.Add(current);
                }
                else if (current == null)
                {
                    header.Add(element.Line);
                }
                else
                {
                    current.Elements.Add(element);
                }
            }

            file.Header = header.Count == 0 ? null : string.Join(Environment.NewLine, header);
            if (current != null)
            {
                // If the last section holds values a=1, then a blank line, then "; end", the last
                // value is at index 0, so foot is 1 and the two later lines move to Foot. A last
                // section without values gives -1 + 1 = 0 and loses all its lines to Foot.
                int foot = current.Elements.FindLastIndex(e => e is IniFileValue) + 1;
                var footLines = current.Elements.Skip(foot).Select(e => e.Line).ToList();
                current.Elements.RemoveRange(foot, footLines.Count);
                file.Foot = footLines.Count == 0 ? null : string.Join(Environment.NewLine, footLines);
            }

            return file;
        }

        public bool ContainsSection(string sectionName) => this[sectionName] != null;

        /// <summary>
        /// Unlike the indexer, this removes every section of that name.
        /// </summary>
        public void DeleteSection(string name) => this.sections.RemoveAll(s => Same(s.Name, name));

        /// <summary>
        /// Rewrites every section start as "[name]" and every value as "key=value", indented as read when
        /// <paramref name="preserveIntendation"/> is set, else without indentation; comment lines stay.
        /// </summary>
        public void Format(bool preserveIntendation)
        {
            foreach (var section in this.sections)
            {
                // The start line is rebuilt from the name alone, so any other text on the original
                // line is dropped.
                section.Start = new IniFileSectionStart(section.Name);
                foreach (var value in section.Elements.OfType<IniFileValue>())
                {
                    // Indentation must be set first because the Value setter builds Line from it.
                    value.Indentation = preserveIntendation ? value.Indentation : string.Empty;
                    // Assigning the same value runs the setter, so a read line such as "  a = 1"
                    // becomes "  a=1", or "a=1" without indentation.
                    value.Value = value.Value;
                }
            }
        }

        /// <summary>
        /// Returns a new list, so changing it does not change the section.
        /// </summary>
        public IEnumerable<IniFileElement> GetElementsOfSection(string sectionName) =>
            this[sectionName]?.Elements.ToList() ?? Enumerable.Empty<IniFileElement>();

        public string[] GetSectionNames() => this.sections.Select(s => s.Name).ToArray();

        public void Save(string path)
        {
            // Overwrites the file as UTF-8 without a byte order mark.
            File.WriteAllText(path, this.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Moves the lines of later sections of the same name into the first one and removes those sections.
        /// </summary>
        public void UnifySections()
        {
            // Grouping uses the same case rule as Same. The groups are fixed before any section is
            // removed.
            foreach (var group in this.sections.GroupBy(s => s.Name, IniFileSettings.CaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase).ToList())
            {
                foreach (var duplicate in group.Skip(1))
                {
                    // The lines go after everything the first section already holds, including its
                    // trailing comments.
                    group.First().Elements.AddRange(duplicate.Elements);
                    this.sections.Remove(duplicate);
                }
            }
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            if (this.Header != null)
            {
                text.AppendLine(this.Header);
            }

            foreach (var section in this.sections)
            {
                text.AppendLine(section.Start.Line);
                // AppendLine ends every line, the last one included, with a newline.
                section.Elements.ForEach(e => text.AppendLine(e.Line));
            }

            if (this.Foot != null)
            {
                text.AppendLine(this.Foot);
            }

            return text.ToString();
        }

        private static bool Same(string a, string b) => string.Equals(a, b, IniFileSettings.Comparison);
    }
}
