// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>An element shown by a plotter.</summary>
    public interface IPlotterElement
    {
        void OnPlotterAttached(ChartPlotter plotter);

        void OnPlotterDetaching(ChartPlotter plotter);
    }
}
