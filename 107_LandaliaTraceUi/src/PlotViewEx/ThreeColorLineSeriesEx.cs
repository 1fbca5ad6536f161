namespace Landalia.Trace.Ui.PlotViewEx
{
    using System;
    using System.Collections.Generic;
    using Core.Extensions;

    using OxyPlot;
    using OxyPlot.Series;

    /// <summary>
    /// Line series whose computed points can be selected; point markers are drawn only for selected
    /// points and the selection anchor, and the decimator is kept off so that computed point
    /// indices stay stable.
    /// </summary>
    public class ThreeColorLineSeriesEx : ThreeColorLineSeries, ISelectableDataPointSeries
    {
        private const string DecimatorError = "Decimator can't be used with ISelectableDataPointSeries";

        /// <summary>
        /// Custom decimator implementation shouldn't be used, because it breaks selection.
        /// </summary>
        public new Action<List<ScreenPoint>, List<ScreenPoint>>? Decimator
        {
            // The getter also clears the base decimator, so reading this property always leaves
            // decimation off and returns a delegate that does nothing.
            get
            {
                base.Decimator = null;
                return delegate { };
            }

            // Assigning any decimator, null included, throws, because decimated points would no
            // longer line up with the indices used for selection.
            set
            {
                // https://github.com/oxyplot/oxyplot/blob/v2.1.2/Source/OxyPlot/Series/LineSeries.cs#L235-L254
                throw new NotSupportedException(DecimatorError);
            }
        }

        /// <summary>
        /// Store points before decimation in ComputedPoints property.
        /// </summary>
        public override void Render(IRenderContext rc)
        {
            // issue in interface - `Decimator.get` is never used in `Render`
            if (base.Decimator != null)
            {
                // explicitly handle the case, when our version of the decimator is not active
                // (duplicate calculations will be skipped)
                base.Decimator = null;
            }
            // The base render fills ActualPoints, which ComputedPoints and ComputedPointsCount
            // read, so selection indices refer to the points of the last render.
            base.Render(rc);
        }

        /// <summary>
        /// Gets the number of points actually contained in the series after transformation
        /// and rendering has been performed (eg. NaN removed and possibly decimated).
        /// </summary>
        public int ComputedPointsCount => ActualPoints?.Count ?? 0;

        /// <summary>
        /// Gets points after transformation and rendering (eg. NaN removed and possibly decimated).
        /// </summary>
        public IReadOnlyList<DataPoint> ComputedPoints
            => ActualPoints?.AsReadOnlyList() ?? Array.Empty<DataPoint>().AsReadOnlyList();

        /// <summary>
        /// Gets or sets the size of marker which marks the first point which selection was made with (selection anchor).
        /// </summary>
        public double AnchorMarkerSize { get; set; }

        /// <summary>
        /// Gets or sets the color of the marker which marks the first point which selection was made with (selection anchor).
        /// </summary>
        public OxyColor AnchorMarkerStroke { get; set; }

        /// <summary>
        /// Gets or sets the stroke thickness of the the marker which marks the first point which selection was made with (selection anchor).
        /// </summary>
        public double AnchorMarkerStrokeThickness { get; set; }

        /// <summary>
        /// Gets or sets the type of marker which marks the first point which selection was made with (selection anchor).
        /// </summary>
        public MarkerType AnchorMarkerType { get; set; }

        /// <summary>
        /// Gets or sets the color of selected points' markers.
        /// </summary>
        public OxyColor SelectedMarkerFill { get; set; }

        /// <summary>
        /// Gets or sets the size of selected points' markers.
        /// </summary>
        public double SelectedMarkerSize { get; set; }

        /// <summary>
        /// Gets or sets the color of stroke of selected points' markers.
        /// </summary>
        public OxyColor SelectedMarkerStroke { get; set; }

        /// <summary>
        /// Gets or sets the stroke thickness of selected points' markers.
        /// </summary>
        public double SelectedMarkerStrokeThickness { get; set; }

        /// <summary>
        /// Gets or sets the type of selected points' markers.
        /// </summary>
        public MarkerType SelectedMarkerType { get; set; }

        /// <summary>
        /// Gets or sets the points which define the outline of selected points' markers when type is <see cref="MarkerType.Custom"/>.
        /// </summary>
        public ScreenPoint[] SelectedMarkerOutline { get; set; } = new ScreenPoint[0];

        /// <summary>
        /// Gets or sets the points which define the outline of selection anchor points' markers when type is <see cref="MarkerType.Custom"/>.
        /// </summary>
        public ScreenPoint[] AnchorMarkerOutline { get; set; } = new ScreenPoint[0];

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeColorLineSeriesEx"/> class.
        /// </summary>
        public ThreeColorLineSeriesEx()
        {
            // Applies the marker defaults shared with LineSeriesEx, so both series types start
            // with the same selected and anchor marker settings.
            LineSeriesEx.SetDefaults(this);
        }
        /// <summary>
        /// Draws the line with markers switched off, then draws markers for selected points only.
        /// </summary>
        protected override void RenderLineAndMarkers(IRenderContext rc, IList<ScreenPoint> pointsToRender)
        {
            // disable all markers
            MarkerType originalMarkerType = MarkerType;
            // Markers are turned off only for the base call so that every point does not get a
            // marker; the setting is restored right after.
            MarkerType = MarkerType.None;
            base.RenderLineAndMarkers(rc, pointsToRender);
            // The restore is not in a finally block, so an exception thrown by the base render
            // leaves MarkerType set to None.
            MarkerType = originalMarkerType;
            // select selected points and render their markers
            LineSeriesEx.RenderMarkers(this, rc, pointsToRender);
        }
    }
}
