namespace BelneVel.CoreUtil.IniParser
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads INI text from a stream or file for <see cref="IniFile.FromStream"/>.
    /// </summary>
    public class IniFileReader : IDisposable
    {
        public IniFileReader(Stream stream)
            : this(new StreamReader(stream, Encoding.Default, true))
        {
        }

        public IniFileReader(string path)
            : this(new StreamReader(path, Encoding.Default, true))
        {
        }

        private IniFileReader(TextReader reader)
        {
            this.Reader = reader;
        }

        internal TextReader Reader { get; }

        public void Dispose() => this.Reader.Dispose();
    }
}
