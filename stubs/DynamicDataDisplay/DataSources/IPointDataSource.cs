// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>Points to draw, telling when they change.</summary>
    public interface IPointDataSource
    {
        event EventHandler DataChanged;

        IEnumerable<Point> GetPoints();
    }
}
