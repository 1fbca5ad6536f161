using System.Xml.Serialization;
using Syritia.Components;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// The <see cref="SyritiaComponentConfigurationListItem"/> of a scripting extension, specifying
    /// the assembly that holds the extension.
    /// </summary>
    [XmlRoot(ElementName = "ScriptingExtension")]
    public class ScriptingExtensionConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Name of the configuration section that lists the scripting extension assemblies.
        /// </summary>
        public static readonly string ConfigurationSection = "Landalia.WorkVisual.ScriptingExtensions";

        /// <summary>
        /// Gets or sets the assembly filename.
        /// </summary>
        /// <value>
        /// The assembly.
        /// </value>
        [XmlAttribute("Assembly")]
        public string Assembly { get; set; }
    }
}
