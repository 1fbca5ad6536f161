namespace BelneVel.MadaConfiguration.Parsing
{
    using System.Xml.Linq;
    using Interfaces;

    /// <summary>
    /// Represents an empty XML file.
    /// </summary>
    public class XmlFile : XmlMadaFile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlFile"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="loader">The loader.</param>
        public XmlFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
        }

        /// <summary>
        /// Creates the document.
        /// </summary>
        /// <returns>The xml document.</returns>
        public override XDocument CreateDocument()
        {
            // Always returns a new empty document, so the content loaded in the base constructor
            // is never written back.
            return new XDocument();
        }
    }
}
