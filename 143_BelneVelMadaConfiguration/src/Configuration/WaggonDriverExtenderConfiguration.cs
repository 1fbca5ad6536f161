using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.MadaConfiguration.Configuration
{
  /// <summary>
  /// Defines the wrapper class containing the codegeneration configuration
  /// </summary>
  [XmlRoot("Extender")]
  public class WaggonDriverExtenderConfiguration : SyritiaComponentConfigurationListItem
  {
    /// <summary>
    /// Gets or sets the type
    /// </summary>
    [XmlAttribute("Type")]
    [Description("Contains the full type name of the class that implements the IWaggonDriverExtender interface")]
    public string Type { get; set; }
  }
}
