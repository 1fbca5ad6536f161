// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class GridLayout : LayoutManager
    {
        public GridLayout(IContainer container) : base(container)
        {
        }

        public int Columns { get; set; }

        public int Rows { get; set; }

        public int HGap { get; set; }

        public int VGap { get; set; }

        public Rectangle CustomLayoutBounds { get; set; }

        public void SetParticipateInLayout(Control control, bool participate)
        {
        }
    }
}
