// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class GridBagLayout : LayoutManager
    {
        public GridBagLayout(IContainer container) : base(container)
        {
        }

        public void SetConstraints(Control control, object constraints)
        {
        }
    }
}
