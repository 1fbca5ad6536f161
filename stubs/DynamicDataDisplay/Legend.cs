// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>Lists the descriptions of the plotter's line graphs.</summary>
    public class Legend : ItemsControl, IPlotterElement
    {
        public void OnPlotterAttached(ChartPlotter plotter)
        {
            this.ItemsSource = plotter.Children.OfType<LineGraph>().Where(line => line.Description != null).Select(line => line.Description.Brief).ToList();
        }

        public void OnPlotterDetaching(ChartPlotter plotter)
        {
            this.ItemsSource = null;
        }
    }
}
