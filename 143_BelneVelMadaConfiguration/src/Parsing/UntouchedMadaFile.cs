namespace BelneVel.MadaConfiguration.Parsing
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    using BelneVel.MadaConfiguration.Interfaces;

    /// <summary>
    /// Defines the instances, which, if parsed, lead to data loss.
    /// </summary>
    /// <remarks>
    /// We want to preserve data and not lose up any data.
    /// Therefore we are completely not interested in any mada-parsing. The possibilities must be limited,
    /// so the user cannot make any modifications.
    /// </remarks>
    public class UntouchedMadaFile : MadaFile
    {
        /// <summary>
        /// The file content as a string.
        /// </summary>
        private string stringContent;

        /// <summary>
        /// The type of the file.
        /// </summary>
        private FileType type;

        /// <summary>
        /// Initializes a new instance of the <see cref="UntouchedMadaFile"/> class.
        /// </summary>
        /// <param name="path">
        /// The file path.
        /// </param>
        /// <param name="loader">
        /// A loading strategy.
        /// </param>
        public UntouchedMadaFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            // The base constructor already received path and loader; both are set again here so
            // this class does not depend on how the base stores them.
            this.Loader = loader;
            this.Path = path;

            // The file type must be known before SetEncoding, because the encoding is chosen from
            // it.
            this.SetFileType(path);
            this.SetEncoding();

            // Without a loader or a context, KrcVersion keeps whatever the base constructor left.
            if (loader != null && loader.Context != null)
            {
                this.KrcVersion = loader.Context.KrcVersion;
            }

            // A missing file is not an error here; StringContent then stays null until it is set.
            if (File.Exists(path))
            {
                // The text is read with the encoding chosen from the extension, so a .dat or .ini
                // file is read as code page 1252.
                this.stringContent = File.ReadAllText(path, this.Encoding);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UntouchedMadaFile"/> class.
        /// </summary>
        /// <param name="path">
        /// The path to file.
        /// </param>
        /// <param name="stream">
        /// The data stream.
        /// </param>
        /// <param name="loader">
        /// The loading strategy.
        /// </param>
        public UntouchedMadaFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, loader)
        {
            this.Loader = loader;
            this.Path = path;

            // The type comes from the path here as well, even though the content comes from the
            // stream.
            this.SetFileType(path);
            this.SetEncoding();

            if (loader != null && loader.Context != null)
            {
                this.KrcVersion = loader.Context.KrcVersion;
            }

            // StreamReader reads with the encoding chosen from the extension. Disposing the
            // reader also closes the caller's stream.
            using (var reader = new StreamReader(stream, this.Encoding))
            {
                this.stringContent = reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UntouchedMadaFile"/> class.
        /// </summary>
        /// <param name="path">
        /// The path to file.
        /// </param>
        /// <param name="type">
        /// The type of the file.
        /// </param>
        /// <param name="version">
        /// The KRC version.
        /// </param>
        public UntouchedMadaFile(string path, FileType type, Version version)
        {
            // This constructor and the next one never call the base constructor with a path or
            // loader, and they read no content.
            this.type = type;
            this.Path = path;
            this.KrcVersion = version;

            this.SetEncoding();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UntouchedMadaFile"/> class.
        /// </summary>
        /// <param name="content">
        /// The content as a string.
        /// </param>
        /// <param name="type">
        /// The file type.
        /// </param>
        public UntouchedMadaFile(string content, FileType type)
        {
            // No path is set, so this instance holds content only and saving needs a stream from
            // the caller.
            this.stringContent = content;
            this.type = type;

            // SetEncoding must run after the type is assigned; with the default type it picks code
            // page 1252.
            this.SetEncoding();
        }

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets the file content as an string.
        /// </summary>
        public virtual string StringContent
        {
            get
            {
                return this.stringContent;
            }

            set
            {
                this.stringContent = value;
            }
        }

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        public FileType Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// Saves the file to the given stream.
        /// </summary>
        /// <param name="stream">
        /// The stream.
        /// </param>
        public override void Save(Stream stream)
        {
            // The Encoding setter is public and may have been set to null, so UTF-8 is used as a
            // fallback.
            if (this.Encoding == null)
            {
                this.Encoding = Encoding.UTF8;
            }

            switch (this.Type)
            {
                case FileType.Xml:
                    // XML is parsed again before writing, so malformed content throws here and
                    // nothing is written.
                    var doc = XDocument.Parse(this.StringContent);

                    // Indent = true can change whitespace compared with the text that was read.
                    var settings = new XmlWriterSettings { Encoding = this.Encoding, NewLineHandling = NewLineHandling.None, Indent = true };
                    using (var writer = XmlWriter.Create(stream, settings))
                    {
                        doc.Save(writer);
                    }

                   break;
                case FileType.Dat:
                case FileType.Ini:
                    // The writer is disposed after writing, which also closes the caller's stream.
                    using (var writer = new StreamWriter(stream, this.Encoding))
                    {
                        writer.Write(this.StringContent);
                    }

                    break;
                default:
                    // A type outside Xml, Dat and Ini, for example an unrecognised extension,
                    // throws here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sets the encoding according to the type of the file.
        /// </summary>
        private void SetEncoding()
        {
            // XML files are UTF-8; every other type uses the Windows-1252 code page.
            this.Encoding = this.type == FileType.Xml ? Encoding.UTF8 : Encoding.GetEncoding(1252);
        }

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        /// <param name="path">
        /// The path to file.
        /// </param>
        private void SetFileType(string path)
        {
            // The comparisons below ignore case, so ".XML" and ".xml" give the same type. Any
            // other extension leaves the type unchanged.
            var fileType = System.IO.Path.GetExtension(path);

            if (fileType != null && fileType.Equals(".dat", StringComparison.OrdinalIgnoreCase))
            {
                this.type = FileType.Dat;
            }

            if (fileType != null && fileType.Equals(".ini", StringComparison.OrdinalIgnoreCase))
            {
                this.type = FileType.Ini;
            }

            if (fileType != null && fileType.Equals(".xml", StringComparison.OrdinalIgnoreCase))
            {
                this.type = FileType.Xml;
            }
        }
    }
}
