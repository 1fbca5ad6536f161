/*
 * Describes one required file as an XML "File" element whose KrcTypes, Path and Versions
 * attributes map to string properties, with Path marked as the configuration key.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.AtomsServices
{
    [XmlRoot("File")]
    [DebuggerDisplay("Path = {Path}")]
    public class RequiredFilesConfiguration : SyritiaComponentConfigurationListItem, IRequiredFile
    {
        #region Constants and Fields

        public static string SectionName = @"BelneVel.DeviceController.RequiredFiles";
        #endregion

        #region Public Properties

        /// <summary>
        /// The range text is kept as raw attribute text; nothing in this class parses it.
        /// </summary>
        [XmlAttribute("KrcTypes")]
        public string KrcTypeRange { get; set; }

        [XmlAttribute(), SyritiaConfigurationKey()]
        public string Path { get; set; }

        [XmlAttribute("Versions")]
        public string VersionRange { get; set; }
        #endregion
    }
}
