/*
 * Maps the command string, type, integer priority and provider attributes of one XML Command
 * element onto a configuration list item; a non-numeric Priority makes deserialization fail.
 */
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.AtomsServices
{
  [XmlRoot("Command")]
  public class DefaultCommandConfiguration : SyritiaComponentConfigurationListItem
  {
    [XmlAttribute("Command")]
    public string Command { get; set; }

    [XmlAttribute("Type")]
    public string Type { get; set; }

    [XmlAttribute("Priority")]
    public int Priority { get; set; }

    [XmlAttribute("Provider")]
    public string Provider { get; set; }
  }
}
