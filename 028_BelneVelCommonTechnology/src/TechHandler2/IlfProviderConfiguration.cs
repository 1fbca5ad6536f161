namespace BelneVel.Common.Technology.TechHandler2
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// Configuration dedicated to <see cref="TechHandler2.InlineFormProviderBase" />.
    /// </summary>
    /// <seealso cref="Syritia.Components.SyritiaComponentConfigurationListItem" />
    [DebuggerDisplay("Name:{Name}; Option:{OptionPackageName}")]
    [XmlRoot("IlfProvider")]
    public class IlfProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the assembly name.
        /// </summary>
        /// <value>The assembly name.</value>
        [XmlAttribute]
        public string Assembly { get; set; }

        /// <summary>
        /// Gets or sets the global data path.
        /// </summary>
        /// <value>The global data path.</value>
        [XmlAttribute]
        public string GlobalDatPath { get; set; }

        /// <summary>
        /// Gets or sets the migration mode.
        /// </summary>
        /// <value>The migration mode.</value>
        [XmlAttribute]
        public string MigrationMode { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// This is a unique name identifying the provider.
        /// </summary>
        /// <value>
        /// The name of the IlfProvider.
        /// </value>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the old name for this provider.
        /// </summary>
        /// <value>The old name.</value>
        [XmlAttribute]
        public string OldName { get; set; }

        /// <summary>
        /// Gets or sets the name of the option package.
        /// </summary>
        /// <value>
        /// The name of the technology option package.
        /// </value>
        [XmlAttribute]
        public string OptionPackageName { get; set; }

        /// <summary>
        /// Gets or sets the type of the spline.
        /// </summary>
        /// <value>The type of the spline.</value>
        [XmlAttribute]
        public string SplineType { get; set; }

        /// <summary>
        /// Gets or sets the supports block paste mode.
        /// </summary>
        /// <value>The supports block paste mode.</value>
        [XmlAttribute]
        public string SupportsBlockPasteMode { get; set; }

        /// <summary>
        /// Gets or sets the type of the provider as string.
        /// </summary>
        /// <value>The provider class to use as string.</value>
        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Gets the name of the section.
        /// </summary>
        public static string SectionName { get; } = "BelneVel.TechHandler2.IlfProviders";
    }
}
