// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>The element markers of the points of a data source, without the line.</summary>
    public class ElementMarkerPointsGraph : MarkerPointsGraph
    {
    }
}
