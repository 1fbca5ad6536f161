/*
 * Describes one XML list item that ties a Version key to the catalog paths listed beneath it as
 * repeated Catalog child elements, each carrying a Path attribute.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.AtomsServices
{
  [XmlRoot("CatalogsToVersion")]
  public class CatalogsToVersionConfiguration : SyritiaComponentConfigurationListItem
  {
    public static string SectionName = "BelneVel.DeviceController.CatalogsToVersions";

    [XmlAttribute]
    [SyritiaConfigurationKey]
    public string Version { get; set; }

    /// <summary>
    /// XmlSerializer turns each Catalog child element into one entry and keeps them in document
    /// order.
    /// </summary>
    [XmlElement("Catalog")]
    public List<ConfiguredCatalog> Catalogs { get; set; }
  }

  public class ConfiguredCatalog
  {
    [XmlAttribute]
    public string Path { get; set; }
  }
}
