// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Controls;

namespace TelveVo.UX.Shared
{
    public partial class WindowCaptionButtons : Control
    {
        /// <summary>Which caption buttons a host window shows.</summary>
        public enum CaptionType
        {
            Full,
            CloseButtonOnly,
            MinMaxClose
        }
    }
}
