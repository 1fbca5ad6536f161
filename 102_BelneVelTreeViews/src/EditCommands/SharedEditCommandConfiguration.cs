/*
 * One configured entry, read from XML attributes, that names a component whose command provider
 * handles shared edit commands for objects whose type has the given full name.
 */
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.TreeViews.EditCommands
{
  [XmlRoot("SharedEditCommand")]
  public class SharedEditCommandConfiguration : SyritiaComponentConfigurationListItem
  {
    [XmlAttribute(AttributeName = "ComponentName")]
    public string ComponentName { get; set; }

    [XmlAttribute(AttributeName = "SelectionType")]
    public string SelectionType { get; set; }
  }
}
