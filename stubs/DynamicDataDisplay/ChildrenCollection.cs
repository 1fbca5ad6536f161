// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.Common
{
    using System.Collections.ObjectModel;

    /// <summary>The elements of a plotter, in drawing order.</summary>
    public class ChildrenCollection : ObservableCollection<IPlotterElement>
    {
    }
}
