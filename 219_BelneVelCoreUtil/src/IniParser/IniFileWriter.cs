namespace BelneVel.CoreUtil.IniParser
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Writes INI text to a stream or file for <see cref="IniFile.Save(IniFileWriter)"/>.
    /// </summary>
    public class IniFileWriter : IDisposable
    {
        private readonly StreamWriter writer;

        public IniFileWriter(Stream stream)
            : this(stream, new UTF8Encoding(false))
        {
        }

        public IniFileWriter(Stream stream, Encoding encoding)
        {
            this.writer = new StreamWriter(stream, encoding);
        }

        public IniFileWriter(string path)
        {
            this.writer = new StreamWriter(path, false, new UTF8Encoding(false));
        }

        public bool AutoFlush
        {
            get => this.writer.AutoFlush;
            set => this.writer.AutoFlush = value;
        }

        public void Flush() => this.writer.Flush();

        public void Dispose() => this.writer.Dispose();

        internal void Write(string text) => this.writer.Write(text);
    }
}
