// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>An item of a gallery, running its command when clicked.</summary>
    public class GalleryItemEx
    {
        public object Tag { get; set; }

        public IActionItem Command { get; set; }

        public string Key { get; set; }

        public bool IsEnabled { get; set; }

        public string Text { get; set; }

        public string ToolTipText { get; set; }

        public object ToolTipImage { get; set; }
    }
}
