using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.CatalogGeneratorConsole.Configuration.Controller
{
    /// <summary>
    ///     Definition of a file repository
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class FileRepository
    {
        /// <summary>
        ///     Gets or sets the name of the repository
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the archive name. If the entries are from an archive.
        /// </summary>
        [XmlAttribute("Archive")]
        public string Archive { get; set; }

        /// <summary>
        ///     Gets or sets the source directories from which files should be taken
        /// </summary>
        [XmlElement("SourceDirectory")]
        public List<Directory> SourceDirectories { get; set; }
    }
}
