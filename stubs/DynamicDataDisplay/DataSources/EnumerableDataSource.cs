// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>Points taken from a sequence of items through the X and Y mappings.</summary>
    public class EnumerableDataSource<T> : IPointDataSource
    {
        private readonly Dictionary<DependencyProperty, Func<T, object>> mappings = new Dictionary<DependencyProperty, Func<T, object>>();
        private Func<T, double> xMapping;
        private Func<T, double> yMapping;

        public EnumerableDataSource(IEnumerable<T> data)
        {
            this.Data = data;
        }

        public event EventHandler DataChanged;

        public IEnumerable<T> Data { get; }

        internal bool HasX => this.xMapping != null;

        internal bool HasY => this.yMapping != null;

        public void SetXMapping(Func<T, double> mapping) => this.xMapping = mapping;

        public void SetYMapping(Func<T, double> mapping) => this.yMapping = mapping;

        /// <summary>Maps each item to the value of a property of its marker (e.g. the tool tip text).</summary>
        public void AddMapping(DependencyProperty property, Func<T, object> mapping) => this.mappings[property] = mapping;

        /// <summary>The X values of the items (0 without an X mapping).</summary>
        internal IEnumerable<double> GetX() => this.Data.Select(item => this.xMapping == null ? 0 : this.xMapping(item));

        /// <summary>The Y values of the items (0 without a Y mapping).</summary>
        internal IEnumerable<double> GetY() => this.Data.Select(item => this.yMapping == null ? 0 : this.yMapping(item));

        public virtual IEnumerable<Point> GetPoints() => this.GetX().Zip(this.GetY(), (x, y) => new Point(x, y));
    }

    /// <summary>A sequence whose items are the X values.</summary>
    public class EnumerableXDataSource<T> : EnumerableDataSource<T>
    {
        public EnumerableXDataSource(IEnumerable<T> data)
            : base(data)
        {
            this.SetXMapping(item => Convert.ToDouble(item, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A sequence whose items are the Y values.</summary>
    public class EnumerableYDataSource<T> : EnumerableDataSource<T>
    {
        public EnumerableYDataSource(IEnumerable<T> data)
            : base(data)
        {
            this.SetYMapping(item => Convert.ToDouble(item, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
