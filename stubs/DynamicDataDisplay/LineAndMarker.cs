// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>A line graph together with the graph of its point markers.</summary>
    public class LineAndMarker<T>
    {
        public LineGraph LineGraph { get; set; }

        public T MarkerGraph { get; set; }
    }
}
