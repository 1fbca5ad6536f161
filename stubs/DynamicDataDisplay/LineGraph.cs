// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Microsoft.Research.DynamicDataDisplay.DataSources;
    using Microsoft.Research.DynamicDataDisplay.PointMarkers;

    /// <summary>
    /// A line through the points of a data source, scaled so that all points fill the plot area.
    /// </summary>
    public class LineGraph : FrameworkElement, IPlotterElement
    {
        private IPointDataSource dataSource;

        public LineGraph()
        {
        }

        public LineGraph(IPointDataSource dataSource)
        {
            this.DataSource = dataSource;
        }

        public IPointDataSource DataSource
        {
            get => this.dataSource;
            set
            {
                if (this.dataSource != null) this.dataSource.DataChanged -= this.OnDataChanged;
                this.dataSource = value;
                if (this.dataSource != null) this.dataSource.DataChanged += this.OnDataChanged;
                this.InvalidateVisual();
            }
        }

        public Pen LinePen { get; set; } = new Pen(Brushes.Blue, 1);

        public PointMarker Marker { get; set; }

        public Description Description { get; set; }

        /// <summary>Filters applied to the screen points before drawing, when <see cref="FilteringEnabled"/>.</summary>
        public System.Collections.ObjectModel.Collection<Microsoft.Research.DynamicDataDisplay.Filters.PointsFilterBase> Filters { get; } =
            new System.Collections.ObjectModel.Collection<Microsoft.Research.DynamicDataDisplay.Filters.PointsFilterBase>();

        public bool FilteringEnabled { get; set; } = true;

        public void OnPlotterAttached(ChartPlotter plotter) => this.InvalidateVisual();

        public void OnPlotterDetaching(ChartPlotter plotter)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var points = this.DataSource?.GetPoints().ToList();
            if (points == null || points.Count == 0) return;

            // This stub scales the points so that their own minimum and maximum span the element's
            // actual size, and it ignores the plotter's viewport. D3's LineGraph maps data points
            // to the screen through the plotter's viewport transform instead.
            double minX = points.Min(p => p.X), maxX = points.Max(p => p.X);
            double minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            double width = Math.Max(maxX - minX, double.Epsilon), height = Math.Max(maxY - minY, double.Epsilon);
            var screen = points.Select(p => new Point((p.X - minX) / width * this.ActualWidth, this.ActualHeight - (p.Y - minY) / height * this.ActualHeight)).ToList();
            if (this.FilteringEnabled)
            {
                foreach (var filter in this.Filters)
                {
                    screen = filter.Filter(screen);
                }
            }

            for (int i = 1; i < screen.Count; i++)
            {
                drawingContext.DrawLine(this.LinePen, screen[i - 1], screen[i]);
            }

            foreach (var point in screen)
            {
                this.Marker?.Render(drawingContext, point);
            }
        }

        private void OnDataChanged(object sender, EventArgs e) => this.Dispatcher.BeginInvoke(new Action(this.InvalidateVisual));
    }
}
