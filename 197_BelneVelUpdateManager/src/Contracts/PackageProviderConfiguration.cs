using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.UpdateManager.Contracts
{
    /// <summary>
    /// One package provider of the bundle manager: the assembly-qualified type the bundle manager loads.
    /// </summary>
    [XmlRoot("PackageProvider")]
    public class PackageProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The section name that lists the package providers.
        /// </summary>
        public static readonly string ConfigurationSection = "BelneVel.UpdateManager.PackageProviders";

        /// <summary>
        /// Gets or sets the assembly-qualified type of the provider (an <see cref="IPackageProvider"/>).
        /// </summary>
        [XmlAttribute, SyritiaConfigurationKey]
        public string Type { get; set; }
    }
}
