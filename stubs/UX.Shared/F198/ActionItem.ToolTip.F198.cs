// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem
    {
        // The visibilities are kept as numbers: a field of a WPF type would stop Mono from loading
        // every command class (PresentationCore is not there at run time).
        private int toolTipVisibility;
        private int toolTipHeaderSeparatorVisibility;
        private int toolTipFooterSeparatorVisibility;

        public Visibility ToolTipVisibility
        {
            get => (Visibility)toolTipVisibility;
            set => toolTipVisibility = (int)value;
        }

        public string ToolTipHeader { get; set; }

        public Visibility ToolTipHeaderSeparatorVisibility
        {
            get => (Visibility)toolTipHeaderSeparatorVisibility;
            set => toolTipHeaderSeparatorVisibility = (int)value;
        }

        public Visibility ToolTipFooterSeparatorVisibility
        {
            get => (Visibility)toolTipFooterSeparatorVisibility;
            set => toolTipFooterSeparatorVisibility = (int)value;
        }
    }
}
