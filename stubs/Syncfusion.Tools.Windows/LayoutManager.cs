// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>
    /// Base of the layout managers: remembers per-control sizes; the container keeps its own layout.
    /// </summary>
    public abstract class LayoutManager : Component
    {
        private readonly Dictionary<Control, Size> minimumSizes = new Dictionary<Control, Size>();
        private readonly Dictionary<Control, Size> preferredSizes = new Dictionary<Control, Size>();

        protected LayoutManager(IContainer container)
        {
            container?.Add(this);
        }

        public Control ContainerControl { get; set; }

        public int HorzNearMargin { get; set; }

        public int HorzFarMargin { get; set; }

        public int TopMargin { get; set; }

        public int BottomMargin { get; set; }

        public void SetMinimumSize(Control control, Size size) => minimumSizes[control] = size;

        public void SetPreferredSize(Control control, Size size) => preferredSizes[control] = size;
    }
}
