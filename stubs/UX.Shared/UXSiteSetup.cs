// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Where in the ribbon an action item is placed.</summary>
    public class UXSiteSetup
    {
        public string EntryId { get; set; }
        public string EntryCaption { get; set; }
        public int EntryIndex { get; set; }
        public string UXSiteCaption { get; set; }
        /// <summary>Tab and group ids separated by '/', e.g. "Tab/Group".</summary>
        public string UXSiteIdPath { get; set; }
        public UXSiteType UXSiteType { get; set; }
    }
}
