// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>Draws the mark of one point.</summary>
    public abstract class PointMarker
    {
        public abstract void Render(DrawingContext dc, Point screenPoint);
    }
}
