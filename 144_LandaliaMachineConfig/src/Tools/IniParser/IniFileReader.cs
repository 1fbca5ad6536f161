/*
 * Turns an INI stream into a lazy sequence with one element per line, produced only as the caller
 * enumerates. A trimmed line wrapped in brackets becomes a section start with its name trimmed;
 * every other line is offered to IniFileValue.Parse, and when that returns null the raw line is
 * kept as a plain element, so no line is dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Landalia.MachineConfig.Tools.IniParser
{
    /// <summary>
    /// Reads the lines of an INI stream as elements: comment (';', '#') and blank lines, section starts and values.
    /// </summary>
    public class IniFileReader : IDisposable
    {
        private readonly TextReader reader;

        public IniFileReader(Stream stream)
        {
            // With a byte order mark the encoding follows it; otherwise Encoding.Default is used.
            this.reader = new StreamReader(stream, Encoding.Default, true);
        }

        public IEnumerable<IniFileElement> ReadElementsToEnd()
        {
            string line;
            // Reads from the shared reader, so a second enumeration continues where the first
            // stopped, which after a full pass is the end.
            while ((line = this.reader.ReadLine()) != null)
            {
                var text = line.Trim();
                if (text.StartsWith("[", StringComparison.Ordinal) && text.EndsWith("]", StringComparison.Ordinal))
                {
                    // A line "[]" gives a section start with an empty name.
                    yield return new IniFileSectionStart(text.Substring(1, text.Length - 2).Trim());
                }
                else
                {
                    yield return (IniFileElement)IniFileValue.Parse(line) ?? new IniFileElement(line);
                }
            }
        }

        public void Dispose() => this.reader.Dispose();
    }
}
