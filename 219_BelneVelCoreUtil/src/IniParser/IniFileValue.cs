/*
 * Represents one key-value line of an INI file. A parsed value keeps its original line until its
 * value is set. From then on, and for values built in code, the line is rebuilt from indentation,
 * key, separator and value.
 */
namespace BelneVel.CoreUtil.IniParser
{
    /// <summary>
    /// A "key=value" line; setting the value rewrites the line, keeping its indentation.
    /// </summary>
    public class IniFileValue : IniFileElement
    {
        private readonly string indentation;

        private readonly string equalsString;

        private string value;

        public IniFileValue(string key)
            : this(key, string.Empty, "=", string.Empty)
        {
        }

        /// <summary>
        /// The base gets no line; setting Value here builds it.
        /// </summary>
        internal IniFileValue(string key, string value, string equalsString, string indentation)
            : base(null)
        {
            this.Key = key;
            this.equalsString = equalsString;
            this.indentation = indentation;
            this.Value = value;
        }

        private IniFileValue(string line, string key, string value, string equalsString, string indentation)
            : base(line)
        {
            this.Key = key;
            this.value = value;
            this.equalsString = equalsString;
            this.indentation = indentation;
        }

        public string Key { get; }

        public string Value
        {
            get => this.value;
            set
            {
                this.value = value;
                this.Line = this.indentation + this.Key + this.equalsString + value;
            }
        }

        /// <summary>
        /// The value the line holds, or null when it holds no separator after a key.
        /// </summary>
        internal static IniFileValue Parse(string line, IniFileSettingsInstance settings)
        {
            // A separator at the start (0) or a missing one (-1) leaves the key empty, and so does
            // whitespace alone before the separator.
            int separator = line.IndexOf(settings.EqualsString, System.StringComparison.Ordinal);
            string key = separator > 0 ? line.Substring(0, separator).Trim() : string.Empty;
            if (key.Length == 0)
            {
                return null;
            }

            string value = line.Substring(separator + settings.EqualsString.Length).Trim();
            // Example: "  a = 1" gives key "a", value "1" and two spaces of indentation; setting
            // Value to "2" then writes "  a=2", losing the spaces around the separator.
            string indentation = line.Substring(0, line.Length - line.TrimStart().Length);
            // Without PreserveFormatting the line is rebuilt at once, with no indentation.
            return settings.PreserveFormatting
                ? new IniFileValue(line, key, value, settings.EqualsString, indentation)
                : new IniFileValue(key, value, settings.EqualsString, string.Empty);
        }
    }
}
