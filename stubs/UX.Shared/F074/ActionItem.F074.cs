// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem
    {
        public Visibility ToolTipVisibility { get; set; }

        public Visibility ToolTipHeaderSeparatorVisibility { get; set; }

        public Visibility ToolTipFooterSeparatorVisibility { get; set; }
    }
}
