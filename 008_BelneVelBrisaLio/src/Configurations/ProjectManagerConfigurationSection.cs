/*
 * Configuration holding one flag, read from an XML attribute and found under the SectionName key;
 * it is false when the attribute is absent.
 */
using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.BrisaLio.Configurations
{
    public class ProjectManagerConfigurationSection : SyritiaComponentConfiguration
    {
        public static readonly string SectionName = "BelneVel.ProjectManagerConfiguration";

        [XmlAttribute]
        public bool IsBrowseProjectOverwriteAndActivateDynamicProfileConfirmationDisabled { get; set; }
    }
}
