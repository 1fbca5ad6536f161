using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.MadaConfiguration
{
  /// <summary>
  /// Represents an interpolator extension.
  /// </summary>
  [XmlRoot("InterpolatorExtension")]
  public class InterpolatorExtension : SyritiaComponentConfigurationListItem
  {
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the name of the component.
    /// </summary>
    [XmlAttribute("ComponentName")]
    public string ComponentName { get; set; }
  }
}
