// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        // Kept as plain numbers: a field of a WPF type would stop Mono from loading every action item.
        private int toolTipVisibility;
        private int toolTipHeaderSeparatorVisibility;
        private int toolTipFooterSeparatorVisibility;

        public Visibility ToolTipVisibility
        {
            get { return (Visibility)this.toolTipVisibility; }
            set { this.toolTipVisibility = (int)value; }
        }

        public string ToolTipHeader { get; set; }

        public Visibility ToolTipHeaderSeparatorVisibility
        {
            get { return (Visibility)this.toolTipHeaderSeparatorVisibility; }
            set { this.toolTipHeaderSeparatorVisibility = (int)value; }
        }

        public Visibility ToolTipFooterSeparatorVisibility
        {
            get { return (Visibility)this.toolTipFooterSeparatorVisibility; }
            set { this.toolTipFooterSeparatorVisibility = (int)value; }
        }
    }
}
