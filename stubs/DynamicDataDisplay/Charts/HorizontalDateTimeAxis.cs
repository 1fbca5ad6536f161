// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    using System;
    using System.Windows.Controls;

    /// <summary>A time axis: times become seconds on the chart.</summary>
    public class HorizontalDateTimeAxis : Border
    {
        public double ConvertToDouble(DateTime time) => time.Ticks / (double)TimeSpan.TicksPerSecond;
    }
}
