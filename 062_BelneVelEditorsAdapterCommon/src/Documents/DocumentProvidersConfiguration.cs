/*
 * XML-serialized configuration entry, rooted at a DocumentProviders element, whose Type attribute
 * names a provider type.
 */
using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  [XmlRoot("DocumentProviders")]
  public class DocumentProvidersConfiguration : SyritiaComponentConfigurationListItem
  {
    [XmlAttribute("Type")]
    public string Type { get; set; }
  }
}
