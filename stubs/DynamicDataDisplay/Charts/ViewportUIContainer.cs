// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>An element placed at a point of the plot area, given in data coordinates.</summary>
    public class ViewportUIContainer : ContentControl, IPlotterElement
    {
        public Point Position { get; set; }

        public void OnPlotterAttached(ChartPlotter plotter)
        {
        }

        public void OnPlotterDetaching(ChartPlotter plotter)
        {
        }
    }
}
