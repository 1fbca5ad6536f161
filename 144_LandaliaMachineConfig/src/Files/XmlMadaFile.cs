using System;
using System.IO;
using System.Xml.Linq;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// A machine data file held as XML document, loaded from its file or built in memory.
    /// </summary>
    public abstract class XmlMadaFile : IMachineConfigFile
    {
        protected XmlMadaFile(IFileInfo fileInfo)
        {
            if (fileInfo == null) throw new ArgumentNullException(nameof(fileInfo));
            using (var stream = fileInfo.OpenRead())
            {
                this.Document = XDocument.Load(stream);
            }
        }

        protected XmlMadaFile(XDocument document)
        {
            this.Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        public XDocument Document { get; }

        public void WriteTo(Stream stream) => this.Document.Save(stream);
    }
}
