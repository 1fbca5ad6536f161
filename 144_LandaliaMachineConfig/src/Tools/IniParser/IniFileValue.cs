using System;

namespace Landalia.MachineConfig.Tools.IniParser
{
    /// <summary>
    /// A "key=value" line. Setting the value rewrites the line and keeps its indentation.
    /// </summary>
    public class IniFileValue : IniFileElement
    {
        private string value;

        public IniFileValue(string key, string value, string indentation = "")
            : base(null)
        {
            this.Key = key;
            this.Indentation = indentation;
            this.Value = value;
        }

        public string Key { get; }

        public string Value
        {
            get => this.value;
            set
            {
                this.value = value;
                this.Line = this.Indentation + this.Key + "=" + value;
            }
        }

        internal string Indentation { get; set; }

        /// <summary>
        /// The value a line holds, or null when it holds no key before a '=' (comment lines, where ';' or '#'
        /// comes first, included).
        /// </summary>
        internal static IniFileValue Parse(string line)
        {
            var first = IndexOfAny(line, "=", ";", "#");
            var key = first.any == "=" ? line.Substring(0, first.index).Trim() : string.Empty;
            if (key.Length == 0)
            {
                return null;
            }

            return new IniFileValue(key, line.Substring(first.index + 1).Trim(), line.Substring(0, line.Length - line.TrimStart().Length))
            {
                Line = line
            };
        }

        private static IndexOfAnyResult IndexOfAny(string text, params string[] anys)
        {
            var result = new IndexOfAnyResult(-1, null);
            foreach (var any in anys)
            {
                int index = text.IndexOf(any, StringComparison.Ordinal);
                if (index >= 0 && (result.index < 0 || index < result.index))
                {
                    result = new IndexOfAnyResult(index, any);
                }
            }

            return result;
        }
    }
}
