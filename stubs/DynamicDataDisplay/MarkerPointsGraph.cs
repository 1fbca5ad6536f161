// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>The markers of the points of a data source, without the line.</summary>
    public class MarkerPointsGraph : LineGraph
    {
        public MarkerPointsGraph()
        {
            this.LinePen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Transparent, 0);
        }
    }
}
