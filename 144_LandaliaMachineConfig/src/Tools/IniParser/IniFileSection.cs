using System.Collections.Generic;
using System.Linq;

namespace Landalia.MachineConfig.Tools.IniParser
{
    /// <summary>
    /// A section of an INI file: its start line and the lines up to the next section.
    /// </summary>
    public class IniFileSection
    {
        internal IniFileSection(IniFileSectionStart start)
        {
            this.Start = start;
        }

        public string Name => this.Start.SectionName;

        internal IniFileSectionStart Start { get; set; }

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

                this.Elements.Insert(this.Elements.FindLastIndex(e => e is IniFileValue) + 1, new IniFileValue(key, value));
            }
        }

        private IniFileValue Find(string key) =>
            this.Elements.OfType<IniFileValue>().FirstOrDefault(v => string.Equals(v.Key, key, IniFileSettings.Comparison));
    }
}
