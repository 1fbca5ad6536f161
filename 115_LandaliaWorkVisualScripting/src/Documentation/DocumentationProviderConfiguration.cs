using System.Xml.Serialization;

using Syritia.Components;

namespace Landalia.WorkVisual.Scripting.Documentation
{
  [XmlRoot("DocumentationProvider")]
  public class DocumentationProviderConfiguration : SyritiaComponentConfigurationListItem
  {
    /// <summary>
    /// Configuration section from which the documentation provider list is read.
    /// </summary>
    public static readonly string SectionName = "Landalia.Scripting.DocumentationProviders";

    /// <summary>
    /// Gets or sets the type of the documentation provider. 
    /// </summary>
    [XmlAttribute("Type")]
    public string Type { get; set; }
  }
}
