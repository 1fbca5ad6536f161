using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.CatalogGeneratorConsole.Configuration.Controller
{
    /// <summary>
    ///     Definition of default files that should be added to each catalog element
    /// </summary>
    public class DefaultFiles
    {
        /// <summary>
        ///     Gets or sets the file repositories defined in this configuration
        /// </summary>
        [XmlElement("FileRepository")]
        public List<FileRepository> FileRepositories { get; set; }

        /// <summary>
        ///     Gets or sets the directories which should be added to a catalog element
        /// </summary>
        [XmlArray("Directories")]
        [XmlArrayItem("Directory")]
        public List<Directory> Directories { get; set; }

        /// <summary>
        ///     Gets or sets the files which should be added to a catalog element
        /// </summary>
        [XmlArray("Files")]
        [XmlArrayItem("File")]
        public List< File> Files { get; set; }

        /// <summary>
        ///     The to string.
        /// </summary>
        /// <returns>
        ///     The <see cref="string" />.
        /// </returns>
        public override string ToString()
        {
            // Throws NullReferenceException when any of the three lists is null, for example when
            // the XML lacks that element and the list was never created.
            return string.Format("Repositories {0}, Directories {1}, Files {2}", FileRepositories.Count, Directories.Count, Files.Count);
        }
    }
}
