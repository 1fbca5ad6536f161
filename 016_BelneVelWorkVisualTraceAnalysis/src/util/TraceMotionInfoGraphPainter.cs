/*
 * Marks a motion info in a chart by adding child elements to the plotter: a vertical line at its
 * time, a second line at its end time when there is one, and its display name as a label. Every
 * added element carries the adapter as its Tag. Removal finds the elements again by comparing that
 * Tag reference.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.View.Controls;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    /// <summary>
    /// Marks a motion info in the oscilloscope chart: a vertical line at its time (and one at its
    /// end time, if it has one) and its point name at the top of the visible area.
    /// </summary>
    public class TraceMotionInfoGraphPainter : ITraceMotionInfoGraphPainter
    {
        public void AddTraceMotionInfoAdapterToGraph(IChartPlotter chartPlotter, TraceMotionInfoAdapter traceMotionInfoAdapter, Brush traceMotionInfoBrush)
        {
            if (chartPlotter == null || traceMotionInfoAdapter == null)
            {
                return;
            }

            // The visible area is read once, so the lines and the label share the same extents.
            // They keep these extents if the chart is later zoomed or panned.
            var visible = chartPlotter.Visible;
            chartPlotter.Children.Add(CreateLine(traceMotionInfoAdapter.Time, visible, traceMotionInfoAdapter, traceMotionInfoBrush));
            if (traceMotionInfoAdapter.HasEndTime)
            {
                chartPlotter.Children.Add(CreateLine(traceMotionInfoAdapter.EndTime, visible, traceMotionInfoAdapter, traceMotionInfoBrush));
            }

            // The label's position is its time on the x axis and the top edge of the visible area
            // on the y axis.
            chartPlotter.Children.Add(new PointNameContainer
            {
                Content = new TextBlock { Text = traceMotionInfoAdapter.DisplayName, Foreground = traceMotionInfoBrush },
                Position = new System.Windows.Point(traceMotionInfoAdapter.Time, visible.Top),
                Tag = traceMotionInfoAdapter
            });
        }

        public void RemoveTraceMotionInfoAdapterFromGraph(IChartPlotter chartPlotter, TraceMotionInfoAdapter traceMotionInfoAdapter)
        {
            if (chartPlotter == null)
            {
                return;
            }

            // The matches are copied to a list first, because removing from the collection while
            // enumerating it would throw.
            foreach (var element in chartPlotter.Children.OfType<FrameworkElement>().Where(e => e.Tag == traceMotionInfoAdapter).ToList())
            {
                chartPlotter.Children.Remove((IPlotterElement)element);
            }
        }

        private static LineGraph CreateLine(double time, Rect visible, TraceMotionInfoAdapter adapter, Brush brush)
        {
            // Two points with the same x form a vertical segment. For example, time 2.5 with a
            // visible range of 0 to 10 gives the points (2.5, 0) and (2.5, 10).
            var xs = new[] { time, time }.AsXDataSource();
            var ys = new[] { visible.Bottom, visible.Top }.AsYDataSource();
            return new LineGraph(xs.Join(ys)) { LinePen = new Pen(brush, 1), Tag = adapter };
        }
    }
}
