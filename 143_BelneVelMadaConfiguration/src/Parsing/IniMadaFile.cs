using System;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.CoreUtil.IniParser;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// This class represents an FlexFile with the .ini format.
    /// </summary>
    public class IniMadaFile : MadaFile
    {
        /// <summary>
        /// This field stores the content of the file as <see cref="IniFile"/>.
        /// </summary>
        private readonly IniFile document;

        /// <summary>
        /// Initializes a new instance of the <see cref="IniMadaFile"/> class.
        /// </summary>
        /// <param name="path">The absolute path to the file. Default value is null.</param>
        /// <param name="loader">The loader. For example for the cata.dat, the loader is the <see cref="ICataFile"/>. Default value is null.</param>
        public IniMadaFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            try
            {
                // This is a global static setting that affects every other ini parse, not only
                // this file.
                IniFileSettings.CaseSensitive = false;
                // Any parse or IO error is wrapped with the path so the caller can see which file
                // failed.
                document = IniFile.FromFile(path, null);
            }
            catch (Exception ex)
            {
                throw new FileLoadException("Error while loading the ini file.", path, ex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IniMadaFile"/> class.
        /// </summary>
        /// <param name="content">A string with the content, which should be parse. The input string must be formatted in DOS format.</param>
        public IniMadaFile(string content)
        {
            try
            {
                IniFileSettings.CaseSensitive = false;
                // The content is encoded as ASCII, so any non-ASCII character turns into '?'
                // before it is parsed.
                using (MemoryStream contentStream = new MemoryStream(Encoding.ASCII.GetBytes(content)))
                {
                    using (IniFileReader iniReader = new IniFileReader(contentStream))
                    {
                        document = IniFile.FromStream(iniReader);
                    }
                }
            }
            catch (Exception)
            {
                // The original exception is dropped here, unlike in the path constructor.
                throw new FileLoadException("Error while loading the ini file.");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IniMadaFile"/> class.
        /// </summary>
        /// <param name="path">The path and name of the file.</param>
        /// <param name="stream">The stream, which contains the content of the file.</param>
        /// <param name="loader">The loader file, which contains child file.</param>
        protected IniMadaFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, loader)
        {
            try
            {
                IniFileSettings.CaseSensitive = false;
                using (IniFileReader iniReader = new IniFileReader(stream))
                {
                    document = IniFile.FromStream(iniReader);
                }
            }
            catch (Exception)
            {
                throw new FileLoadException("Error while loading the ini file.");
            }
        }

        /// <summary>
        /// Gets the document, loaded from the given path.
        /// </summary>
        public IniFile Document
        {
            get
            {
                return document;
            }
        }

        /// <summary>
        /// Saves the current instance as ini to the given stream.
        /// </summary>
        /// <param name="stream">The stream to save to.</param>
        public override void Save(Stream stream)
        {
            using (IniFileWriter writer = new IniFileWriter(stream))
            {
                document.Save(writer);
                writer.Flush();
                // Rewinds the stream so the caller can read the saved bytes straight away. The
                // writer is disposed at the end of the block.
                stream.Position = 0;
            }
        }
    }
}
