// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem
    {
        // The visibilities are kept as numbers: a field of a WPF type would keep Mono from loading every action item.
        private int toolTipVisibility;
        private int toolTipHeaderSeparatorVisibility;
        private int toolTipFooterSeparatorVisibility;

        public string IconName => this.Icon;

        public object Tag { get; set; }

        public Visibility ToolTipVisibility
        {
            get => (Visibility)this.toolTipVisibility;
            set => this.toolTipVisibility = (int)value;
        }

        public string ToolTipHeader { get; set; }

        public Visibility ToolTipHeaderSeparatorVisibility
        {
            get => (Visibility)this.toolTipHeaderSeparatorVisibility;
            set => this.toolTipHeaderSeparatorVisibility = (int)value;
        }

        public Visibility ToolTipFooterSeparatorVisibility
        {
            get => (Visibility)this.toolTipFooterSeparatorVisibility;
            set => this.toolTipFooterSeparatorVisibility = (int)value;
        }
    }
}
