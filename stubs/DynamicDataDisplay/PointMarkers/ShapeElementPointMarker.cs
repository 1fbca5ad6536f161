// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    using System.Windows;

    /// <summary>Marker drawn as a shape element; its tool tip text comes from a data source mapping.</summary>
    public abstract class ShapeElementPointMarker : PointMarker
    {
        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.RegisterAttached("ToolTipText", typeof(string), typeof(ShapeElementPointMarker));
    }
}
