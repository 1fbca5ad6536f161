namespace BelneVel.EditorsAdapter
{
    using System.Xml.Serialization;

    using Syritia.Components;

    /// <summary>
    /// Maps one &lt;SearchProvider Type="..."/&gt; entry read from the configuration section below.
    /// </summary>
    [XmlRoot("SearchProvider")]
    public class EditorAdaptersConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The configuration section to read provider config from
        /// </summary>
        public const string ConfigurationSection = @"BelneVel.EditorsAdapter.SearchProviders";
        
        [XmlAttribute("Type")]
        public string Type { get; set; }
    }
}
