/*
 * Base class for configuration files that are parsed as INI documents. The file is opened and
 * parsed on the first read of Document, and the same parsed IniFile is returned after that. No
 * parsing happens when the object is built.
 */
using System.IO;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Tools.IniParser;

namespace Landalia.MachineConfig.Files
{
    public abstract class IniMadaFile
    {
        private readonly IFileInfo file;
        private IniFile document;

        protected IniMadaFile(IFileInfo file)
        {
            this.file = file;
        }

        public IniFile Document
        {
            get
            {
                if (this.document == null)
                {
                    // The case-insensitive setting is assigned on the static IniFileSettings type,
                    // so it is set just before parsing and also applies to any other reader in the
                    // process.
                    IniFileSettings.CaseSensitive = false;
                    using (Stream stream = this.file.OpenRead())
                    {
                        using (IniFileReader reader = new IniFileReader(stream))
                        {
                            this.document = IniFile.FromStream(reader);
                        }
                    }
                }

                return this.document;
            }
        }
    }
}
