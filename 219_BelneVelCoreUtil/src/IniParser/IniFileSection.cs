namespace BelneVel.CoreUtil.IniParser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A [section] of an INI file: its keys (case-insensitive, in file order) and values.
    /// </summary>
    public class IniFileSection
    {
        private readonly List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

        public IniFileSection(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The section as it is written to the file, without the header line.
        /// </summary>
        public string Content => string.Join(Environment.NewLine, this.values.Select(v => v.Key + "=" + v.Value));

        /// <summary>
        /// The value of a key, or null when the key is missing; setting adds or replaces it.
        /// </summary>
        public string this[string key]
        {
            get => this.values.FirstOrDefault(v => Same(v.Key, key)).Value;
            set
            {
                var index = this.values.FindIndex(v => Same(v.Key, key));
                if (index < 0)
                {
                    this.values.Add(new KeyValuePair<string, string>(key, value));
                }
                else
                {
                    this.values[index] = new KeyValuePair<string, string>(this.values[index].Key, value);
                }
            }
        }

        public bool ContainsKey(string key) => this.values.Any(v => Same(v.Key, key));

        public void DeleteKey(string key) => this.values.RemoveAll(v => Same(v.Key, key));

        public string[] GetKeys() => this.values.Select(v => v.Key).ToArray();

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
