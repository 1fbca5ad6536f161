namespace BelneVel.Search.Goto
{
    using System.Xml.Serialization;

    using Syritia.Components;

    /// <summary>
    /// Configuration data for one goto provider.
    /// </summary>
    [XmlRoot("GotoProvider")]
    public class GotoProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Constants

        /// <summary>
        /// Configuration file section for this component.
        /// </summary>
        public const string ConfigurationSection = "BelneVel.Search.Goto";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the type of this component.
        /// </summary>
        [XmlAttribute("Type")]
        public string Type { get; set; }

        #endregion
    }
}
