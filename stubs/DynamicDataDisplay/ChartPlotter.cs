// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay
{
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Microsoft.Research.DynamicDataDisplay.Common;
    using Microsoft.Research.DynamicDataDisplay.DataSources;
    using Microsoft.Research.DynamicDataDisplay.PointMarkers;

    /// <summary>
    /// A chart: its elements lie on top of each other in one grid, the axes below and left of it.
    /// </summary>
    public class ChartPlotter : ContentControl
    {
        private readonly Grid area = new Grid { ClipToBounds = true };
        private readonly DockPanel layout = new DockPanel();
        private UIElement horizontalAxis;

        public ChartPlotter()
        {
            this.layout.Children.Add(this.area);
            this.Content = this.layout;
            this.Children.CollectionChanged += this.OnChildrenChanged;
            this.ContextMenu = new ContextMenu();
            this.ContextMenu.Items.Add(new MenuItem { Header = "Fit to view" });
        }

        /// <summary>The visible area in data coordinates.</summary>
        public Rect Visible { get; set; } = new Rect(0, 0, 1, 1);

        public Viewport2D Viewport { get; } = new Viewport2D();

        /// <summary>Sets the visible area to the bounds of the points of all line graphs.</summary>
        public void FitToView()
        {
            var points = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(
                System.Linq.Enumerable.Where(System.Linq.Enumerable.OfType<LineGraph>(this.Children), line => line.DataSource != null),
                line => line.DataSource.GetPoints()));
            if (points.Count == 0) return;
            var bounds = new Rect(points[0], points[0]);
            foreach (var point in points)
            {
                bounds.Union(point);
            }

            this.Visible = bounds;
        }

        /// <summary>Adds a line through the points of the data source and a graph of its markers; answers both.</summary>
        public LineAndMarker<ElementMarkerPointsGraph> AddLineGraph(IPointDataSource pointSource, Pen linePen, ShapeElementPointMarker marker, Description description)
        {
            var line = new LineGraph(pointSource) { LinePen = linePen, Description = description };
            var markers = new ElementMarkerPointsGraph { DataSource = pointSource, Marker = marker };
            this.Children.Add(line);
            this.Children.Add(markers);
            return new LineAndMarker<ElementMarkerPointsGraph> { LineGraph = line, MarkerGraph = markers };
        }

        public ChildrenCollection Children { get; } = new ChildrenCollection();

        public UIElement HorizontalAxis
        {
            get => this.horizontalAxis;
            set => this.horizontalAxis = this.SetAxis(this.horizontalAxis, value, Dock.Bottom);
        }

        /// <summary>Adds a line through the points of the data source, with a marker description; answers the line.</summary>
        public LineGraph AddLineGraph(IPointDataSource pointSource, Pen linePen, PointMarker marker, Description description)
        {
            var line = new LineGraph(pointSource) { LinePen = linePen, Marker = marker, Description = description };
            this.Children.Add(line);
            return line;
        }

        private UIElement SetAxis(UIElement old, UIElement axis, Dock dock)
        {
            if (old != null) this.layout.Children.Remove(old);
            if (axis != null)
            {
                DockPanel.SetDock(axis, dock);
                this.layout.Children.Insert(0, axis);
            }

            return axis;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (IPlotterElement element in e.OldItems)
                {
                    element.OnPlotterDetaching(this);
                    if (element is UIElement visual) this.area.Children.Remove(visual);
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.area.Children.Clear();
            }

            if (e.NewItems != null)
            {
                foreach (IPlotterElement element in e.NewItems)
                {
                    if (element is UIElement visual) this.area.Children.Add(visual);
                    element.OnPlotterAttached(this);
                }
            }
        }
    }
}
