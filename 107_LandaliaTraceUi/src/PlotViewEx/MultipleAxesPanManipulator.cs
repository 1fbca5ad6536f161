/*
 * Pans one or more axes while the mouse is dragged. When it works on axes, it also picks the data
 * point nearest to a press inside the plot area. Started decides which axes move: the plot-area
 * variant takes every pan-enabled axis, and the axis variant takes only a lone assigned X or Y
 * axis. Delta shifts those axes by the pointer movement since the previous event, and Completed
 * restores the cursor. Both send a pan message on the shared messenger, and the axis list and last
 * position are the state carried between these three calls.
 */
namespace Landalia.Trace.Ui.PlotViewEx {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CommunityToolkit.Mvvm.Messaging;
    using Core.Model;
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;

    public class MultipleAxesPanManipulator : MouseManipulator {
        /// <summary>
        /// Set per command: true for the axis variant, which also updates the point selection, and
        /// false for the plot-area variant.
        /// </summary>
        private readonly bool isAxesManipulator;

        /// <summary>
        /// Pointer position of the previous event, which Delta pans from before moving it forward.
        /// </summary>
        private ScreenPoint PreviousPosition { get; set; }

        /// <summary>
        /// True when at least one axis of the model allows panning; while it is false, Delta and
        /// Completed do nothing.
        /// </summary>
        private bool IsPanEnabled { get; set; }

        /// <summary>
        /// Axes panned during the current drag; Started clears and refills it, so a reused instance
        /// does not keep axes from an earlier drag.
        /// </summary>
        private List<Axis> AxesToPan { get; set; } = new();

        public MultipleAxesPanManipulator(IPlotView plotView, bool isAxesManipulator)
            : base(plotView) {
            this.isAxesManipulator = isAxesManipulator;
        }

        public override void Started(OxyMouseEventArgs e) {
            base.Started(e);

            PreviousPosition = e.Position;
            IsPanEnabled = false;
            AxesToPan.Clear();
            // Selection runs before the pan check, so the nearest point is picked even when no
            // axis can pan.
            UpdateSelection(e.Position);

            foreach (var axis in PlotView.ActualModel.Axes) {
                IsPanEnabled = IsPanEnabled || (axis?.IsPanEnabled == true);
            }

            if (IsPanEnabled) {
                AddAxesToPan(e);

                // The pan cursor appears only if some axis was chosen, but the event is marked
                // handled either way.
                View.SetCursorType(AxesToPan.Any() ? CursorType.Pan : CursorType.Default);
                e.Handled = true;
            }
        }

        private void UpdateSelection(ScreenPoint position) {
            // Only the axis variant changes the selection, and only for a press inside the plot
            // area of a PlotModelEx; the tooltip is refreshed after either outcome.
            if (PlotView.ActualModel is PlotModelEx plotModel && plotModel.PlotArea.Contains(position) && isAxesManipulator) {
                // Series within 10 units of the press count, and a hit that is not both a
                // LineSeries and selectable clears the tracker.
                if (PlotView.ActualModel.GetSeriesFromPoint(position, 10.0) is LineSeries series &&
                    series is ISelectableDataPointSeries selectableSeries) {
                    UpdateSelection(position, plotModel, series, selectableSeries);
                }
                else {
                    plotModel.TrackerHitResult = null;
                }

                plotModel.UpdateTooltip();
            }
        }

        private void UpdateSelection(ScreenPoint position, PlotModelEx plotModel, LineSeries series, ISelectableDataPointSeries selectableSeries) {
            // false asks for the nearest stored point rather than an interpolated one, so the
            // index refers to a real data point.
            var hitResult = series.GetNearestPoint(position, false);

            if (hitResult is not null) {
                if (TryConvertToPositiveInteger(hitResult.Index) is { } index) {
                    // Selects just this one index on this one series, with no anchor.
                    Dictionary<ISelectableDataPointSeries, IList<int>> dataPoints = new() { { selectableSeries, new List<int> { index } } };
                    plotModel.Select(dataPoints, PlotModelEx.AnchorType.None);
                    plotModel.TrackerHitResult = hitResult;
                    return;
                }
            }

            plotModel.TrackerHitResult = null;
        }

        /// <summary>
        /// Rejects NaN, infinities and negatives, and otherwise rounds with Math.Round's default
        /// to-even rule: 2.6 gives 3, 4.5 gives 4 and 0 gives 0.
        /// </summary>
        private int? TryConvertToPositiveInteger(double index) {
            if (double.IsNaN(index) || double.IsInfinity(index) || index < 0) {
                return null;
            }

            return (int)Math.Round(index);
        }

        public override void Delta(OxyMouseEventArgs e) {
            base.Delta(e);

            if (!IsPanEnabled || AxesToPan.Count == 0) {
                return;
            }

            foreach (Axis axis in AxesToPan) {
                axis.Pan(PreviousPosition, e.Position);
            }

            SendPanMessage();

            if (PlotView.ActualModel is PlotModelEx plotModel) {
                plotModel.UpdateTooltip();
            }

            // Updated last so the next Delta pans only by the newer movement; without it, each
            // step would re-apply the distance from the press.
            PreviousPosition = e.Position;

            e.Handled = true;
        }

        public override void Completed(OxyMouseEventArgs e) {
            base.Completed(e);

            if (!IsPanEnabled) {
                return;
            }

            View.SetCursorType(CursorType.Default);
            e.Handled = true;

            // A final message after the drag ends, sent even when no axis was panned.
            SendPanMessage();
        }

        /// <summary>
        /// Sends OxyPlot_Pan_X when the drag moves only the assigned X axis, and OxyPlot_Pan in
        /// every other case, including an empty axis list.
        /// </summary>
        private void SendPanMessage() {
            // wenn das Plot Bereich verschoben wird, soll ein Nachricht gesendet werden. 
            if (IsOnlyXAxisSelectedToPan()) {
                MultipleAxesPlotCommands.Messenger.Send(new CommunityToolkit.Mvvm.Messaging.Messages.ValueChangedMessage<string>(MultipleAxesPlotCommands.OxyPlot_Pan_X));
            }
            else {
                MultipleAxesPlotCommands.Messenger.Send(new CommunityToolkit.Mvvm.Messaging.Messages.ValueChangedMessage<string>(MultipleAxesPlotCommands.OxyPlot_Pan));
            }
        }

        private void AddAxesToPan(OxyMouseEventArgs e) {
            // The plot-area variant pressing inside the plot area takes all pan-enabled axes, the
            // axis variant takes at most one axis, and a plot-area press outside the plot area
            // adds none.
            if (PlotView.ActualModel.PlotArea.Contains(e.Position) && !isAxesManipulator) {
                AxesToPan.AddRange(PlotView.ActualModel.Axes.Where(a => a is {IsPanEnabled: true}));
            }
            else if (isAxesManipulator) {
                AddXAxisToPan();
                AddYAxisToPan();
            }
        }

        private void AddXAxisToPan() {
            // XAxis and YAxis are the axes the base manipulator assigned from the start point; the
            // X axis is added only when no Y axis was assigned, so a point that hits both adds
            // nothing.
            if (XAxis is {IsPanEnabled: true} && YAxis is null) {
                AxesToPan.Add(XAxis);
            }
        }

        private void AddYAxisToPan() {
            // Mirror of AddXAxisToPan: the Y axis is added only when no X axis was assigned.
            if (YAxis is {IsPanEnabled: true} && XAxis is null) {
                AxesToPan.Add(YAxis);
            }
        }

        private bool IsOnlyXAxisSelectedToPan() {
            // True only when the list holds exactly one axis and that axis is the assigned X axis.
            return AxesToPan.Count == 1 && AxesToPan.Contains(XAxis);
        }
    }
}
