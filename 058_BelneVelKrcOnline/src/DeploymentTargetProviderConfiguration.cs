/*
 * Holds one deployment target provider entry, read by XML serialization from a
 * DeploymentTargetProvider element whose Type attribute is a string.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.KrcOnline
{
    [XmlRoot("DeploymentTargetProvider")]
    [DebuggerDisplay("{Type}")]
    public class DeploymentTargetProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute("Type")]
        public string Type { get; set; }
        public const string SectionName = "BelneVel.KrcOnline.DeploymentTargetProviders";
    }
}
