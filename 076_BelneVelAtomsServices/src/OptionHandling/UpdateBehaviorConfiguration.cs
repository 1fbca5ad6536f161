/*
 * Configuration list item serialized as an XML element named
 * ExcludeKopFromHybridIntegratedUpdates, carrying Name and TargetVersionRange attributes that are
 * both marked as configuration keys; SectionName holds the section string.
 */
using Syritia.Components;
using JetBrains.Annotations;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.OptionHandling
{
    [UsedImplicitly]
    [XmlRoot("ExcludeKopFromHybridIntegratedUpdates")]
    public class UpdateBehaviorConfiguration : SyritiaComponentConfigurationListItem
    {
        public static string SectionName = "BelneVel.OptionPackages.UpdateBehavior";

        [UsedImplicitly]
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string Name { get; set; }

        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string TargetVersionRange { get; set; }
    }
}
