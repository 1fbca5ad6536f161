// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
    public class GradientLabel : Label
    {
        public BrushInfo BackgroundColor { get; set; }

        public Border3DSide BorderSides { get; set; }

        public new Border3DStyle BorderStyle { get; set; }
    }
}
