/*
 * A mouse manipulator that turns a click or drag into a selection on a PlotViewEx. Started resets
 * the state and enables selection only if the press found an axis. Completed then either converts
 * a dragged screen rectangle to data coordinates and selects inside it, or selects the nearest
 * point of the series under the cursor. All calls carry the manipulator's Modifier to
 * PlotViewEx.Select.
 */
namespace Landalia.Trace.Ui.PlotViewEx
{
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Wpf;
    using System.Linq;

    public class SelectionManipulator : MouseManipulator
    {
        /// <summary>
        /// Typed reference kept so the PlotViewEx-only selection and rectangle methods can be
        /// called.
        /// </summary>
        private readonly PlotViewEx _plotView;
        private OxyRect _selectionRectangle;
        private bool _isRectangleSelection;
        private bool _isSelectionEnabled;

        public OxyModifierKeys Modifier { get; private set; }
        /// <summary>
        /// Screen distance within which a click picks a series through GetSeriesFromPoint.
        /// </summary>
        public double PointSelectionSeriesSnapDistance { get; set; }

        public double RectangleSelectionActivationDistance { get; set; }

        public SelectionManipulator(IPlotView plotView, OxyModifierKeys modifier, double rectSelectionStartDistance, double pointSelectionSeriesSnapDistance)
            : base(plotView)
        {
            // Any view other than PlotViewEx throws InvalidOperationException at construction.
            _plotView = plotView as PlotViewEx
                        ?? throw new System.InvalidOperationException($"{nameof(SelectionManipulator)} can only be used with {nameof(PlotViewEx)} instance.");
            Modifier = modifier;
            RectangleSelectionActivationDistance = rectSelectionStartDistance;
            PointSelectionSeriesSnapDistance = pointSelectionSeriesSnapDistance;
        }

        public override void Completed(OxyMouseEventArgs e)
        {
            base.Completed(e);
            // When Started found no axis, nothing is selected and the event is left unhandled.
            if (!_isSelectionEnabled)
            {
                return;
            }

            _plotView.SetCursorType(CursorType.Default);
            _plotView.HideSelectionRectangle();

            if (_isRectangleSelection)
            {
                // InverseTransform maps screen to data coordinates. The screen top-left corner
                // becomes the topLeft argument that rectangle selection tests Y against as its
                // upper bound.
                var start = InverseTransform(_selectionRectangle.Left, _selectionRectangle.Top);
                var end = InverseTransform(_selectionRectangle.Right, _selectionRectangle.Bottom);
                _plotView.Select(Modifier, start, end);
            }
            else
            {
                CompletedManipulation(e);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Clicks outside the plot area, or with no model, change nothing.
        /// </summary>
        private void CompletedManipulation(OxyMouseEventArgs e)
        {
            PlotModel plotModel = _plotView.ActualModel;
            if (plotModel is null)
            {
                return;
            }

            OxyRect plotArea = plotModel.PlotArea;
            if (!plotArea.Contains(e.Position.X, e.Position.Y))
            {
                return;
            }

            int i = -1;
            // When no series is within the snap distance, no Select call is made, so the current
            // selection stays as it is.
            ISelectableDataPointSeries? series = plotModel.GetSeriesFromPoint(e.Position, PointSelectionSeriesSnapDistance) as ISelectableDataPointSeries;
            if (series != null)
            {
                if (series is OxyPlot.Series.Series ser)
                {
                    TrackerHitResult? result = ser.GetNearestPoint(e.Position, false);
                    // Index is a double, so it is checked for being non-negative and finite before
                    // the cast, which truncates. Otherwise i stays -1.
                    if (result != null
                        && result.Index >= 0
                        && !double.IsNaN(result.Index)
                        && !double.IsInfinity(result.Index))
                    {
                        i = (int)result.Index;
                    }
                }
                CompletedManipulation(i, series);
            }
        }

        /// <summary>
        /// A valid index selects that point. -1 or an index at or beyond ComputedPointsCount falls
        /// back to the modifier-only Select used for clicks that hit a series but no point.
        /// </summary>
        private void CompletedManipulation(int index, ISelectableDataPointSeries selectableSeries)
        {
            if (index != -1 && index < selectableSeries.ComputedPointsCount)
            {
                _plotView.Select(Modifier, selectableSeries, index);
                return;
            }

            _plotView.Select(Modifier);
        }

        /// <summary>
        /// base.Started runs first because it assigns XAxis, YAxis and StartPosition, which are
        /// read below.
        /// </summary>
        public override void Started(OxyMouseEventArgs e)
        {
            base.Started(e);
            _isSelectionEnabled = XAxis != null || YAxis != null;
            if (!_isSelectionEnabled)
            {
                return;
            }

            _isRectangleSelection = false;
            // The rectangle starts with zero size at the press position.
            _selectionRectangle = new OxyRect(StartPosition.X, StartPosition.Y, 0, 0);
            _plotView.SetCursorType(CursorType.Default);
            e.Handled = true;
        }
    }
}
