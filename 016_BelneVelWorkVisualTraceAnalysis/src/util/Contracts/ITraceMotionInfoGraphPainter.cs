namespace BelneVel.WorkVisual.Trace.Analysis.util.Contracts
{
    using System.Windows.Media;

    using Microsoft.Research.DynamicDataDisplay;
    using Microsoft.Research.DynamicDataDisplay.Common;

    using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters;

    using BelneVel.WorkVisual.Trace.Analysis.View.Controls;

    /// <summary>
    /// Defines the methods an painter of TraceMotionInformation has
    /// to support.
    /// </summary>
    public interface ITraceMotionInfoGraphPainter
    {
        /// <summary>
        /// Adds the trace motion info adapter to graph.
        /// </summary>
        /// <param name="chartPlotter">
        /// The chart plotter.
        /// </param>
        /// <param name="traceMotionInfoAdapter">
        /// The trace motion info adapter.
        /// </param>
        /// <param name="traceMotionInfoBrush">
        /// The trace motion info brush.
        /// </param>
        void AddTraceMotionInfoAdapterToGraph(IChartPlotter chartPlotter, TraceMotionInfoAdapter traceMotionInfoAdapter, Brush traceMotionInfoBrush);

        /// <summary>
        /// Removes the trace motion info adapter from graph.
        /// </summary>
        /// <param name="chartPlotter">
        /// The chart plotter.
        /// </param>
        /// <param name="traceMotionInfoAdapter">
        /// The trace motion info adapter.
        /// </param>
        void RemoveTraceMotionInfoAdapterFromGraph(IChartPlotter chartPlotter, TraceMotionInfoAdapter traceMotionInfoAdapter);
    }
}
