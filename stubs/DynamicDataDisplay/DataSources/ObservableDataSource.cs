// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Points taken from a growing collection of items through the X and Y mappings.
    /// </summary>
    public class ObservableDataSource<T> : IPointDataSource
    {
        private Func<T, double> xMapping = item => 0;
        private Func<T, double> yMapping = item => 0;

        public ObservableDataSource()
        {
            this.Collection.CollectionChanged += (sender, e) => this.DataChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DataChanged;

        public ObservableCollection<T> Collection { get; } = new ObservableCollection<T>();

        public void SetXMapping(Func<T, double> mapping) => this.xMapping = mapping;

        public void SetYMapping(Func<T, double> mapping) => this.yMapping = mapping;

        /// <summary>Adds the item on the thread of the dispatcher.</summary>
        public void AppendAsync(Dispatcher dispatcher, T item) => dispatcher.BeginInvoke(new Action(() => this.Collection.Add(item)));

        public IEnumerable<Point> GetPoints() => this.Collection.ToList().Select(item => new Point(this.xMapping(item), this.yMapping(item)));
    }
}
