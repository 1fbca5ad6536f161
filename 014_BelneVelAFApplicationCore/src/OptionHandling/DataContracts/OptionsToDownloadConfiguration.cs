/*
 * Maps the OptionsToDownload XML section: a list of Option entries, each carrying Name and Version
 * attributes kept as plain strings.
 */
using Syritia.Components;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.AFApplicationCore.OptionHandling.DataContracts
{
  [XmlRoot("OptionsToDownload")]
  public class OptionsToDownloadConfiguration : SyritiaComponentConfiguration
  {
    /// <summary>
    /// Matches the literal section name that OptionsToDownloadConfigurationHandler looks up, so the
    /// two must change together.
    /// </summary>
    public const string SectionName = "BelneVel.OptionsToDownload";
    public List<RequiredOptionToDownload> RequiredOptionsToDownload { get; set; }
  }

  [XmlRoot("Option")]
  public class RequiredOptionToDownload : SyritiaComponentConfigurationListItem
  {
    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("Version")]
    public string Version { get; set; }
  }
}
