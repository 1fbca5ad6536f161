// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.Charts.Axes
{
    /// <summary>Axis helpers of the library; the axes used here are in the Charts namespace.</summary>
    internal static class AxisNamespace
    {
    }
}
