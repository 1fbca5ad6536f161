using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.EditorsAdapter.Common
{
    /// <summary>
    /// One context action provider of the text editor, as the section <see cref="SectionName"/> of the configuration
    /// lists it: the provider's type (assembly-qualified) and the file extensions (comma separated, e.g.
    /// "src, dat") whose editors it offers its context actions in.
    /// </summary>
    [DebuggerDisplay("Type:{Type}; Extensions:{Extensions}")]
    [XmlRoot("ContextActionProvider")]
    public class ContextActionProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the provider class, assembly-qualified.
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the file extensions (without dot, comma separated) the provider serves.
        /// </summary>
        [XmlAttribute]
        public string Extensions { get; set; }

        /// <summary>
        /// Gets the name of the section.
        /// </summary>
        public static string SectionName { get; } = "BelneVel.TextEditor.ContextActionProviders";
    }
}
