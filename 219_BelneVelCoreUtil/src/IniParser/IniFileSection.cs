/*
 * Holds one section's start line and the elements below it, with key lookup and editing under the
 * case rule of the settings it was built with. Reads and writes go through Find, which returns the
 * first value whose key matches.
 */
namespace BelneVel.CoreUtil.IniParser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A section of an INI file: its start line and the lines up to the next section.
    /// </summary>
    public class IniFileSection
    {
        private readonly IniFileSettingsInstance settings;

        /// <summary>
        /// Uses default settings, not those of any file.
        /// </summary>
        public IniFileSection(string name)
            : this(new IniFileSectionStart("[" + name + "]", name), new IniFileSettingsInstance())
        {
        }

        internal IniFileSection(IniFileSectionStart start, IniFileSettingsInstance settings)
        {
            this.Start = start;
            this.settings = settings;
        }

        public string Name => this.Start.SectionName;

        /// <summary>
        /// The section's lines without its start line, joined with newlines.
        /// </summary>
        public string Content => string.Join(Environment.NewLine, this.Elements.Select(e => e.Line));

        internal IniFileSectionStart Start { get; }

        /// <summary>
        /// Their order is the order in which the lines are written.
        /// </summary>
        internal List<IniFileElement> Elements { get; } = new List<IniFileElement>();

        /// <summary>
        /// The value of the key, null when missing; setting a missing key adds it after the last value.
        /// </summary>
        public string this[string key]
        {
            get => this.Find(key)?.Value;
            set
            {
                var element = this.Find(key);
                if (element != null)
                {
                    element.Value = value;
                    return;
                }

                // Adding after the last value keeps trailing comments and blank lines at the end;
                // with no values, last is -1 and the key goes first, above any comments.
                int last = this.Elements.FindLastIndex(e => e is IniFileValue);
                this.Elements.Insert(last + 1, new IniFileValue(key, value, this.settings.EqualsString, string.Empty));
            }
        }

        public bool ContainsKey(string key) => this.Find(key) != null;

        /// <summary>
        /// Removes every value with a matching key, duplicates included.
        /// </summary>
        public void DeleteKey(string key) => this.Elements.RemoveAll(e => e is IniFileValue v && this.Same(v.Key, key));

        public string[] GetKeys() => this.Elements.OfType<IniFileValue>().Select(v => v.Key).ToArray();

        internal bool Same(string a, string b) => string.Equals(a, b, this.settings.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);

        private IniFileValue Find(string key) => this.Elements.OfType<IniFileValue>().FirstOrDefault(v => this.Same(v.Key, key));
    }
}
