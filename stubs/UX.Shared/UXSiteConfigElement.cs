// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>One site (tab, group) of the UX configuration with its entries and child sites.</summary>
    public class UXSiteConfigElement
    {
        public string ItemId { get; set; }
        public string Type { get; set; }
        public string TitleKey { get; set; }
        public string IconKey { get; set; }
        public bool Excluded { get; set; }
        public List<UXSiteConfigElement> UXSites { get; } = new List<UXSiteConfigElement>();
        public List<UXSiteEntryConfigElement> UXSiteEntries { get; } = new List<UXSiteEntryConfigElement>();
    }
}
