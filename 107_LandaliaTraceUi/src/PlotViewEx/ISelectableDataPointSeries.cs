/*
 * Defines the contract for a series whose points can be selected by index, plus the event data
 * that reports selection changes. A series exposes its computed points and their count, which
 * bound valid indices, along with marker styling for selected points and for the selection anchor.
 * SelectedPointsChangedEventArgs groups added and removed indices per series.
 */
namespace Landalia.Trace.Ui.PlotViewEx
{
    using System.Collections.Generic;

    using OxyPlot;

    public interface ISelectableDataPointSeries : ITransposablePlotElement, IXyAxisPlotElement
    {
        /// <summary>
        /// Upper bound for selectable indices: a valid index is 0 to ComputedPointsCount - 1, and
        /// PlotViewEx checks this before selecting.
        /// </summary>
        int ComputedPointsCount { get; }
        /// <summary>
        /// Selection indices refer to positions in this list, so rectangle selection walks it in
        /// order to collect matching indices.
        /// </summary>
        IReadOnlyList<DataPoint> ComputedPoints { get; }

        ScreenPoint[] AnchorMarkerOutline { get; set; }
        double AnchorMarkerSize { get; set; }
        OxyColor AnchorMarkerStroke { get; set; }
        double AnchorMarkerStrokeThickness { get; set; }
        MarkerType AnchorMarkerType { get; set; }
        OxyColor SelectedMarkerFill { get; set; }
        ScreenPoint[]? SelectedMarkerOutline { get; set; }
        double SelectedMarkerSize { get; set; }
        OxyColor SelectedMarkerStroke { get; set; }
        double SelectedMarkerStrokeThickness { get; set; }
        MarkerType SelectedMarkerType { get; set; }
    }

    public class SelectedPointsChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Keyed by series; each list holds indices into that series' ComputedPoints.
        /// </summary>
        public IDictionary<ISelectableDataPointSeries, IList<int>> AddedPointIndices { get; private set; }
        public IDictionary<ISelectableDataPointSeries, IList<int>> RemovedPointIndices { get; private set; }

        public SelectedPointsChangedEventArgs(IDictionary<ISelectableDataPointSeries, IList<int>> addedPointIndices, IDictionary<ISelectableDataPointSeries,  IList<int>> removedPointIndices)
        {
            // A null argument becomes an empty dictionary, so handlers can enumerate both
            // properties without null checks.
            AddedPointIndices = addedPointIndices ?? new Dictionary<ISelectableDataPointSeries, IList<int>>();
            RemovedPointIndices = removedPointIndices ?? new Dictionary<ISelectableDataPointSeries, IList<int>>();
        }
    }
}
