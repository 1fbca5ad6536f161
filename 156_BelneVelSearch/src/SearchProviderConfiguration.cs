/*
 * One entry of the BelneVel.Search.SearchProviders configuration list, serialized as a
 * SearchProvider XML element whose Type attribute names the provider type SearchComponent loads.
 */
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.Search
{
    [XmlRoot("SearchProvider")]
    public class SearchProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        public const string ConfigurationSection = "BelneVel.Search.SearchProviders";

        /// <summary>
        /// Provides the type of the search provider.
        /// </summary>
        [XmlAttribute("Type")]
        public string Type
        {
            get;
            set;
        }
    }
}
