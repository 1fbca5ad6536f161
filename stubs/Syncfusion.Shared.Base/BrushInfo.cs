// Stand-in for the Syncfusion WinForms base library (commercial, not served here): only the members this code calls.
using System.Drawing;

namespace Syncfusion.Drawing
{
    /// <summary>
    /// Describes how an area is filled; here a solid colour.
    /// </summary>
    public class BrushInfo
    {
        public BrushInfo(Color color)
        {
            this.BackColor = color;
        }

        public BrushInfo(GradientStyle style, Color foreColor, Color backColor)
        {
            this.BackColor = backColor;
        }

        public Color BackColor { get; }

        public Brush CreateBrush()
        {
            return new SolidBrush(this.BackColor);
        }
    }
}
