/*
 * Turns text lines into INI elements, each keeping its original line. Comment and blank lines
 * become plain elements, bracketed lines become section starts, and key-separator lines become
 * values parsed with the reader's settings. ReadElementsToEnd reads the whole source at once, and
 * FromStream consumes that list.
 */
namespace BelneVel.CoreUtil.IniParser
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads the lines of an INI file as elements: comments (";" or "#") and blank lines, section
    /// starts and values.
    /// </summary>
    public class IniFileReader : IDisposable
    {
        public IniFileReader(Stream stream)
            : this(stream, new IniFileSettingsInstance())
        {
        }

        public IniFileReader(Stream stream, IniFileSettingsInstance settings)
            : this(new StreamReader(stream, Encoding.Default, true), settings)
        {
        }

        public IniFileReader(string path)
            : this(new StreamReader(path, Encoding.Default, true), new IniFileSettingsInstance())
        {
        }

        internal IniFileReader(TextReader reader, IniFileSettingsInstance settings)
        {
            this.Reader = reader;
            this.Settings = settings;
        }

        internal TextReader Reader { get; }

        internal IniFileSettingsInstance Settings { get; }

        public List<IniFileElement> ReadElementsToEnd()
        {
            var elements = new List<IniFileElement>();
            string line;
            while ((line = this.Reader.ReadLine()) != null)
            {
                elements.Add(this.Parse(line));
            }

            return elements;
        }

        /// <summary>
        /// Disposing also disposes the underlying text reader.
        /// </summary>
        public void Dispose() => this.Reader.Dispose();

        private IniFileElement Parse(string line)
        {
            var text = line.Trim();
            // Empty comment markers are skipped, since every line starts with an empty string.
            if (text.Length == 0 || Array.Exists(IniFileSettings.CommentChars, c => c.Length > 0 && text.StartsWith(c, StringComparison.Ordinal)))
            {
                return new IniFileElement(line);
            }

            if (text[0] == '[' && text.EndsWith("]", StringComparison.Ordinal))
            {
                // The name is trimmed inside the brackets: "[ main ]" gives "main".
                return new IniFileSectionStart(line, text.Substring(1, text.Length - 2).Trim());
            }

            // A line with no key before the separator stays a plain element, so it is written back
            // unchanged.
            return (IniFileElement)IniFileValue.Parse(line, this.Settings) ?? new IniFileElement(line);
        }
    }
}
