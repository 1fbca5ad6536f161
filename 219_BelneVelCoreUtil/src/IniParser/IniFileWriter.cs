/*
 * Writes each element's Line as one text line to a stream or file and flushes after each batch, so
 * the text reaches the target without disposing. The encoding defaults to UTF-8 without a byte
 * order mark.
 */
namespace BelneVel.CoreUtil.IniParser
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Writes INI file elements, one line each (UTF-8 without byte order mark unless told otherwise).
    /// </summary>
    public class IniFileWriter : IDisposable
    {
        private readonly StreamWriter writer;

        public IniFileWriter(Stream stream)
            : this(stream, new UTF8Encoding(false))
        {
        }

        public IniFileWriter(Stream stream, Encoding encoding)
            : this(stream, encoding, new IniFileSettingsInstance())
        {
        }

        public IniFileWriter(Stream stream, Encoding encoding, IniFileSettingsInstance settings)
        {
            // The StreamWriter takes over the stream and closes it when disposed.
            this.writer = new StreamWriter(stream, encoding);
        }

        public IniFileWriter(string path)
        {
            // An existing file at the path is overwritten.
            this.writer = new StreamWriter(path, false, new UTF8Encoding(false));
        }

        public bool AutoFlush
        {
            get => this.writer.AutoFlush;
            set => this.writer.AutoFlush = value;
        }

        public void WriteElements(IEnumerable<IniFileElement> elements)
        {
            foreach (var element in elements)
            {
                this.writer.WriteLine(element.Line);
            }

            // Flushing here lets a caller keep the writer open after saving.
            this.writer.Flush();
        }

        public void Flush() => this.writer.Flush();

        public void Dispose() => this.writer.Dispose();
    }
}
