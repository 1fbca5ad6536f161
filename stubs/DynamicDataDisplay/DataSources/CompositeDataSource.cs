// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>Points whose X values come from one part and Y values from another.</summary>
    public class CompositeDataSource : IPointDataSource
    {
        private readonly List<IPointDataSource> parts = new List<IPointDataSource>();

        public CompositeDataSource(params IPointDataSource[] parts)
        {
            foreach (var part in parts)
            {
                this.AddDataPart(part);
            }
        }

        public event EventHandler DataChanged;

        public IEnumerable<IPointDataSource> DataParts => this.parts;

        public void AddDataPart(IPointDataSource part)
        {
            this.parts.Add(part);
            part.DataChanged += (sender, e) => this.DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>X from the part with an X mapping (or the first part), Y from the part with a Y mapping (or the last).</summary>
        public IEnumerable<Point> GetPoints()
        {
            if (this.parts.Count == 0) return Enumerable.Empty<Point>();
            var xs = this.parts.Select(XValues).FirstOrDefault(values => values != null) ?? this.parts[0].GetPoints().Select(p => p.X);
            var ys = this.parts.Select(YValues).LastOrDefault(values => values != null) ?? this.parts[this.parts.Count - 1].GetPoints().Select(p => p.Y);
            return xs.Zip(ys, (x, y) => new Point(x, y));
        }

        private static IEnumerable<double> XValues(IPointDataSource part) => part is EnumerableDataSource<double> d && d.HasX ? d.GetX() : null;

        private static IEnumerable<double> YValues(IPointDataSource part) => part is EnumerableDataSource<double> d && d.HasY ? d.GetY() : null;
    }
}
