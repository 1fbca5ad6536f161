/*
 * Holds one XML rule that pairs a KrcTypes range and a Versions range with a comma-separated
 * string of suggested IO numbers, all left unparsed for ControllerIoNumberSelector to match and
 * split.
 */
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.AtomsServices
{
  [XmlRoot("SuggestedIoNumber")]
  public class ControllerIoNumberConfiguration : SyritiaComponentConfigurationListItem
  {
    public static string SectionName = "BelneVel.DeviceController.SuggestedIoNumbers";

    /// <summary>
    /// A rule with both KrcTypes and Versions empty is taken as the default rule by
    /// ControllerIoNumberSelector.
    /// </summary>
    [XmlAttribute("KrcTypes")]
    public string KrcTypeRange { get; set; }

    [XmlAttribute("SuggestedIoNumbers")]
    public string SuggestedIoNumbers { get; set; }

    [XmlAttribute("Versions")]
    public string VersionRange { get; set; }
  }
}
