using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.CatalogGeneratorConsole.Configuration.Controller
{
    /// <summary>
    ///     Definition of a file.
    /// </summary>
    [DebuggerDisplay("{Path}")]
    public class File
    {
        /// <summary>
        ///     Gets or sets the path of this file
        /// </summary>
        [XmlAttribute("Path")]
        public string Path { get; set; }
    }
}
