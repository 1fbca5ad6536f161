/*
 * Configuration section holding two profile-handling switches, each serialized as an XML
 * attribute. SectionName gives the section's key.
 */
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public class ProfileSwitchConfiguration : SyritiaComponentConfiguration
    {
        public static readonly string SectionName = "BelneVel.ProfileHandling";

        [XmlAttribute]
        public bool IsAutomaticActivationEnabled { get; set; }

        [XmlAttribute]
        public bool IsBestProfileInspectionDisabled { get; set; }
    }
}
