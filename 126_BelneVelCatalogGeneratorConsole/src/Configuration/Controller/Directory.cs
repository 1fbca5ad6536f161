using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.CatalogGeneratorConsole.Configuration.Controller
{
    /// <summary>
    ///     Definition of a directory
    /// </summary>
    [DebuggerDisplay("{Path}")]
    public class Directory
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Directory"/> class.
        /// </summary>
        public Directory()
        {
            Recursive = true;
        }

        /// <summary>
        ///     Gets or sets the path of the directory
        /// </summary>
        [XmlAttribute("Path")]
        public string Path { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether all subdirectories of this directory should be added too.
        /// </summary>
        [XmlAttribute("Recursive")]
        [DefaultValue(true)]
        public bool Recursive { get; set; }
    }
}
