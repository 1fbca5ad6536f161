/*
 * An XML configuration list item naming a reporting provider's type, together with the section
 * name used for such items.
 */
namespace BelneVel.AFApplicationCore.Contracts
{
using Syritia.Components;
using System.Xml.Serialization;

[XmlRoot("ReportingProvider")]
public class ReportingActionProviderConfiguration : SyritiaComponentConfigurationListItem
{
    public const string ConfigurationSection = "BelneVel.AFApplicationCore.Reporting";

    [XmlAttribute("Type")]
    public string Type { get; set; }
}
}
