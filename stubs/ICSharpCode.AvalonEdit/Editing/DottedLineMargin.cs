// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The dotted vertical line between the left margins and the text.</summary>
    public static class DottedLineMargin
    {
        public static UIElement Create()
        {
            return new Line
            {
                X1 = 0,
                Y1 = 0,
                X2 = 0,
                Y2 = 1,
                StrokeDashArray = new DoubleCollection { 0, 2 },
                Stretch = Stretch.Fill,
                StrokeThickness = 1,
                StrokeDashCap = PenLineCap.Round,
                Margin = new Thickness(2, 0, 2, 0),
                Stroke = Brushes.Gray
            };
        }
    }
}
