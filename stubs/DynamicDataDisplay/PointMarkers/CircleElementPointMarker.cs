// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>A circle around each point.</summary>
    public class CircleElementPointMarker : ShapeElementPointMarker
    {
        public double Size { get; set; } = 5;

        public Brush Brush { get; set; } = Brushes.Red;

        public Brush Fill { get; set; } = Brushes.Red;

        public override void Render(DrawingContext dc, Point screenPoint)
            => dc.DrawEllipse(this.Fill, new Pen(this.Brush, 1), screenPoint, this.Size / 2, this.Size / 2);
    }
}
