// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>One entry (command item) of a site in the UX configuration.</summary>
    public class UXSiteEntryConfigElement
    {
        public string ItemId { get; set; }
        public bool RowStart { get; set; }
        public string Url { get; set; }
        public string CaptionKey { get; set; }
        public string IconKey { get; set; }
        public int Priority { get; set; }
        public string SubItemsKey { get; set; }
        public string ControlType { get; set; }
        public string ToolTipHeaderKey { get; set; }
        public string ToolTipContentKey { get; set; }
        public string TitleKey { get; set; }
        public string ToolSize { get; set; }
        public string EntityName { get; set; }
    }
}
