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
    public class IniFile
    {
        private readonly List<IniFileSection> sections = new List<IniFileSection>();

        /// <summary>
        /// The section of that name, or null when the file has none.
        /// </summary>
        public IniFileSection this[string sectionName] => this.sections.FirstOrDefault(s => string.Equals(s.Name, sectionName, StringComparison.OrdinalIgnoreCase));

        public static IniFile FromFile(string path)
        {
            return FromFile(path, null);
        }

        public static IniFile FromFile(string path, Encoding encoding)
        {
            using (var reader = new StreamReader(path, encoding ?? Encoding.Default, true))
            {
                return FromReader(reader);
            }
        }

        public static IniFile FromString(string content)
        {
            using (var reader = new StringReader(content ?? string.Empty))
            {
                return FromReader(reader);
            }
        }

        public static IniFile FromStream(IniFileReader reader)
        {
            return FromReader(reader.Reader);
        }

        public IniFileSection GetOrAddSection(string sectionName)
        {
            var section = this[sectionName];
            if (section == null)
            {
                section = new IniFileSection(sectionName);
                this.sections.Add(section);
            }

            return section;
        }

        public string[] GetSectionNames() => this.sections.Select(s => s.Name).ToArray();

        public IDictionary<string, string> GetElementsOfSection(string sectionName)
        {
            var section = this[sectionName];
            return section == null ? new Dictionary<string, string>() : section.GetKeys().ToDictionary(k => k, k => section[k], StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gives the value of the key in the section; false when the section or key is missing.
        /// </summary>
        public bool TryGetValue(string sectionName, string key, out string value)
        {
            value = this[sectionName]?[key];
            return value != null;
        }

        public void Save(string path)
        {
            File.WriteAllText(path, this.ToString());
        }

        public void Save(IniFileWriter writer)
        {
            writer.Write(this.ToString());
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            foreach (var section in this.sections)
            {
                text.Append('[').Append(section.Name).AppendLine("]");
                foreach (var key in section.GetKeys())
                {
                    text.Append(key).Append('=').AppendLine(section[key]);
                }
            }

            return text.ToString();
        }

        private static IniFile FromReader(TextReader reader)
        {
            var file = new IniFile();
            IniFileSection current = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var text = line.Trim();
                if (text.Length == 0 || text[0] == ';' || text[0] == '#')
                {
                    continue;
                }

                if (text[0] == '[' && text.EndsWith("]", StringComparison.Ordinal))
                {
                    current = file.GetOrAddSection(text.Substring(1, text.Length - 2).Trim());
                    continue;
                }

                var separator = text.IndexOf('=');
                if (separator <= 0)
                {
                    continue;
                }

                (current ?? file.GetOrAddSection(string.Empty))[text.Substring(0, separator).Trim()] = text.Substring(separator + 1).Trim();
            }

            return file;
        }
    }
}
