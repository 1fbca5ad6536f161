using System.Xml.Serialization;
using Syritia.Components;

namespace Landalia.WorkVisual.Scripting.Templates
{
    [XmlRoot(ElementName = "TemplateProvider")]
    public class TemplateProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Name of the configuration section that lists template provider types.
        /// </summary>
        public static readonly string SectionName = "Landalia.Scripting.TemplateProviders";

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [XmlAttribute("Type")]
        public string Type { get; set; }
    }
}
