// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem
    {
        public string IconName => this.Icon;

        public object Tag { get; set; }

        public Visibility ToolTipVisibility { get; set; }

        public string ToolTipHeader { get; set; }

        public Visibility ToolTipHeaderSeparatorVisibility { get; set; }

        public Visibility ToolTipFooterSeparatorVisibility { get; set; }
    }
}
