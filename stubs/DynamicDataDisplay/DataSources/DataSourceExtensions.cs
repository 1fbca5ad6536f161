// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    using System.Collections.Generic;
    using Microsoft.Research.DynamicDataDisplay.DataSources;

    /// <summary>Makes data sources of sequences.</summary>
    public static class DataSourceExtensions
    {
        public static EnumerableDataSource<T> AsXDataSource<T>(this IEnumerable<T> collection) => new EnumerableXDataSource<T>(collection);

        public static EnumerableDataSource<T> AsYDataSource<T>(this IEnumerable<T> collection) => new EnumerableYDataSource<T>(collection);

        public static CompositeDataSource Join(this IPointDataSource first, IPointDataSource second) => new CompositeDataSource(first, second);
    }
}
