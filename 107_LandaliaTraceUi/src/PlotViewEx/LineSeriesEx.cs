using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Trace.Core.Extensions;
using OxyPlot;
using OxyPlot.Series;

namespace Landalia.Trace.Ui.PlotViewEx;

/// <summary>
///     Line series.
///     This is the original <see cref="OxyPlot.Series.LineSeries" /> with added support for <see cref="ISelectableDataPointSeries" />.
/// </summary>
/// <remarks>
///     Decimator of the original series is not supported.
/// </remarks>
public class LineSeriesEx : LineSeries, ISelectableDataPointSeries
{
    private const double MarkerSaturation = 0.15;
    private const string DecimatorError = "Decimator can't be used with ISelectableDataPointSeries";

    /// <summary>
    ///     Gets or sets a function that produces a decimated set of points. Decimation algorithm is not supported by this class.
    /// </summary>
    public new Action<List<ScreenPoint>, List<ScreenPoint>> Decimator
    {
        get
        {
            // Reading the property also clears the inherited decimator, and the getter returns a
            // no-op, so no thinning can come through the base property.
            base.Decimator = null;
            return (_, _) => { };
        }
        set => throw new NotSupportedException(DecimatorError);
    }

    /// <summary>
    ///     Renders the series on the specified context.
    /// </summary>
    /// <param name="rc">The rendering context.</param>
    /// <remarks>
    ///     Decimator is forbidden for this class, so it is cleared before rendering.
    /// </remarks>
    public override void Render(IRenderContext rc)
    {
        // The base Decimator can still be set through a LineSeries reference, which bypasses the
        // new property. This clears it before every render so point matching stays exact.
        if (base.Decimator != null)
        {
            base.Decimator = null;
        }
        base.Render(rc);
    }

    /// <summary>
    ///     Gets the computed points count.
    /// </summary>
    public int ComputedPointsCount => ActualPoints?.Count ?? 0;

    /// <summary>
    ///     Gets the computed data points.
    /// </summary>
    public IReadOnlyList<DataPoint> ComputedPoints => ActualPoints?.AsReadOnlyList() ?? Array.Empty<DataPoint>().AsReadOnlyList();

    /// <summary>
    ///     Gets or sets the anchor marker type.
    /// </summary>
    public MarkerType AnchorMarkerType { get; set; }

    /// <summary>
    ///     Gets or sets the anchor marker outline.
    /// </summary>
    public ScreenPoint[] AnchorMarkerOutline { get; set; } = [];

    /// <summary>
    ///     Gets or sets the anchor marker size.
    /// </summary>
    public double AnchorMarkerSize { get; set; }

    /// <summary>
    ///     Gets or sets the anchor marker stroke color. If undefined or set to <see cref="OxyColors.Automatic"/>, the plot model's default anchor marker stroke is used.
    /// </summary>
    public OxyColor AnchorMarkerStroke { get; set; }

    /// <summary>
    ///     Gets or sets the anchor marker stroke thickness.
    /// </summary>
    public double AnchorMarkerStrokeThickness { get; set; }

    /// <summary>
    ///     Gets or sets the selected marker fill color. If undefined or set to <see cref="OxyColors.Automatic"/>, the plot model's default selected marker fill is used.
    /// </summary>
    public OxyColor SelectedMarkerFill { get; set; }

    /// <summary>
    ///     Gets or sets the selected marker outline.
    /// </summary>
    public ScreenPoint[] SelectedMarkerOutline { get; set; } = [];

    /// <summary>
    ///     Gets or sets the selected marker size.
    /// </summary>
    public double SelectedMarkerSize { get; set; }

    /// <summary>
    ///     Gets or sets the selected marker stroke color. If undefined or set to <see cref="OxyColors.Automatic"/>, the plot model's default selected marker stroke is used.
    /// </summary>
    public OxyColor SelectedMarkerStroke { get; set; }

    /// <summary>
    ///     Gets or sets the selected marker stroke thickness.
    /// </summary>
    public double SelectedMarkerStrokeThickness { get; set; }

    /// <summary>
    ///     Gets or sets the type of the selected marker.
    /// </summary>
    public MarkerType SelectedMarkerType { get; set; }

    /// <inheritdoc />
    protected override void RenderLineAndMarkers(IRenderContext rc, IList<ScreenPoint> pointsToRender)
    {
        //RenderLineAndMarkers adds MarkerType stuff to the line. So we render the line without these, then we add ours by calling RenderMarkers
        var linesMarkerType = MarkerType;
        // MarkerType is cleared only for the base call, so the base draws the line alone. It is
        // restored before RenderMarkers, which reads it to decide whether plain markers are drawn.
        MarkerType = MarkerType.None;
        base.RenderLineAndMarkers(rc, pointsToRender);
        MarkerType = linesMarkerType;

        RenderMarkers(this, rc, pointsToRender);
    }

    /// <summary>
    /// Sets the defaults.
    /// </summary>
    public LineSeriesEx()
    {
        SetDefaults(this);
    }

    /// <summary>
    ///     Sets the defaults.
    /// </summary>
    public static void SetDefaults(LineSeries series)
    {
        series.ComputeMarkerProperties();
    }

    /// <summary>
    ///     Renders the markers.
    /// </summary>
    public static void RenderMarkers(ISelectableDataPointSeries series, IRenderContext? rc, IList<ScreenPoint>? screenPointsToRender)
    {
        if (rc is null || screenPointsToRender is null)
            return;
        if (series is not LineSeries lineSeries)
            return;
        if (lineSeries.PlotModel is not PlotModelEx plotModel)
            return;

        RenderMarkers(series, rc, screenPointsToRender, lineSeries, plotModel);
    }

    private static void RenderMarkers(ISelectableDataPointSeries series, IRenderContext rc, IList<ScreenPoint> screenPointsToRender, LineSeries lineSeries, PlotModelEx plotModel)
    {
        var selectedPointIndices = GetSelectedPointIndices(series, plotModel);
        bool isAnchorSelected = false;
        var anchorScreenPoint = ScreenPoint.Undefined;
        // Finds the anchor point and, when its screen position is in the render list, removes it
        // from that list and sets isAnchorSelected and anchorScreenPoint. This must run before the selected points
        // are split off, so the anchor is drawn once with the anchor marker and not again as a
        // selected or plain marker.
        IReadOnlyList<DataPoint>? computedDataPoints = GetComputedDataPoints(series, screenPointsToRender, lineSeries, plotModel, ref isAnchorSelected, ref anchorScreenPoint, ref selectedPointIndices);
        List<ScreenPoint> selectedPointsToRender = SplitOffSelectedPoints(series, ref screenPointsToRender, lineSeries, selectedPointIndices, computedDataPoints);

        // With a marker resolution, markers are binned relative to the screen position of (MinX,
        // MinY). Otherwise a zero offset is used.
        var offsetScreenPoint = lineSeries.MarkerResolution > 0 ? series.Transform(lineSeries.MinX, lineSeries.MinY) : new ScreenPoint();

        if (lineSeries.MarkerType != MarkerType.None)
        {
            // The plain marker pass comes before the selected and anchor passes, so selected and
            // anchor markers are painted on top of it.
            DrawPlainMarkers(new DrawMarkersContext(series, rc, screenPointsToRender, lineSeries, offsetScreenPoint));
        }

        if (selectedPointsToRender.Count != 0)
        {
            DrawSelectedMarkers(new DrawMarkersContext(series, rc, screenPointsToRender, lineSeries, offsetScreenPoint), plotModel, selectedPointsToRender);
        }

        // This always runs, even when no anchor was found. anchorScreenPoint is then
        // ScreenPoint.Undefined, and that undefined position is passed to DrawMarkers.
        DrawAnchorMarker(new DrawMarkersContext(series, rc, screenPointsToRender, lineSeries, offsetScreenPoint), plotModel, isAnchorSelected, anchorScreenPoint);
    }

    private static List<int> GetSelectedPointIndices(ISelectableDataPointSeries series, PlotModelEx plotModel)
    {
        // A series with no entry in the plot model has no selected points, so an empty list is
        // used.
        if (!plotModel._selectedPointIndices.TryGetValue(series, out var selectedPointIndices))
            return [];

        return selectedPointIndices;
    }

    private static IReadOnlyList<DataPoint>? GetComputedDataPoints(ISelectableDataPointSeries series, IList<ScreenPoint> screenPointsToRender, LineSeries lineSeries, PlotModelEx plotModel, ref bool isAnchorSelected, ref ScreenPoint anchorScreenPoint, ref List<int> selectedPointIndices)
    {
        IReadOnlyList<DataPoint>? computedDataPoints = null;
        int anchorPointIndex = plotModel.AnchorPointIndex;
        // -1 means there is no anchor. The anchor is only handled for the series that owns it and
        // only when that series has an anchor marker shape.
        if (anchorPointIndex != -1 && plotModel.AnchorPointSeries == series && series.AnchorMarkerType != MarkerType.None)
        {
            DataPoint p = GetAnchorPoint(series, lineSeries, anchorPointIndex, ref computedDataPoints);
            if (p.IsDefined())
            {
                RemoveAnchorFromPointsToRender(series, screenPointsToRender, plotModel, p, ref isAnchorSelected, ref anchorScreenPoint, ref selectedPointIndices);
            }
        }

        return computedDataPoints;
    }

    private static List<ScreenPoint> SplitOffSelectedPoints(ISelectableDataPointSeries series, ref IList<ScreenPoint> screenPointsToRender, LineSeries lineSeries, List<int> selectedPointIndices, IReadOnlyList<DataPoint>? computedDataPoints)
    {
        List<ScreenPoint> selectedPointsToRender;
        if (series.SelectedMarkerType != MarkerType.None)
        {
            List<ScreenPoint> selectedScreenPoints = [];
            if (lineSeries.ItemsSource == null)
            {
                // Indices beyond the current point count are skipped. They can remain after the
                // points shrink, and would throw if used.
                foreach (int index in selectedPointIndices.Where(x => x < lineSeries.Points.Count))
                    selectedScreenPoints.Add(series.Transform(lineSeries.Points[index]));
            }
            else
            {
                // Computed points are fetched here only if the anchor lookup did not fetch them
                // already.
                computedDataPoints ??= series.ComputedPoints;
                foreach (int index in selectedPointIndices.Where(x => x < computedDataPoints.Count))
                    selectedScreenPoints.Add(series.Transform(computedDataPoints[index]));
            }

            // Points are matched by exact screen coordinates. Every render point that equals any
            // selected point's transformed position is drawn as selected, so two data points that
            // map to the same pixel are both treated as selected.
            selectedPointsToRender = screenPointsToRender.Where(x => selectedScreenPoints.Contains(x)).ToList();
            // Except also removes duplicate screen points from the remaining list. The new list
            // replaces the caller's list through the ref parameter, so the plain-marker pass never
            // sees the selected points.
            screenPointsToRender = screenPointsToRender.Except(selectedPointsToRender).ToList();
        }
        else
            selectedPointsToRender = [];

        return selectedPointsToRender;
    }

    private static void RemoveAnchorFromPointsToRender(ISelectableDataPointSeries series, IList<ScreenPoint> screenPointsToRender, PlotModelEx plotModel, DataPoint p, ref bool isAnchorSelected, ref ScreenPoint anchorScreenPoint, ref List<int> selectedPointIndices)
    {
        ScreenPoint anchorPosition = series.Transform(p);
        // Only the first matching render point is removed, so duplicate screen points at the
        // anchor position remain as plain markers.
        for (int index = 0; index < screenPointsToRender.Count; ++index)
        {
            ScreenPoint x = screenPointsToRender[index];
            if (x.X.Equals(anchorPosition.X) && x.Y.Equals(anchorPosition.Y))
            {
                anchorScreenPoint = anchorPosition;
                screenPointsToRender.RemoveAt(index);
                RemoveAnchorFromSelection(plotModel, ref isAnchorSelected, ref selectedPointIndices);
                break;
            }
        }
    }

    private static void RemoveAnchorFromSelection(PlotModelEx plotModel, ref bool isAnchorSelected, ref List<int> selectedPointIndices)
    {
        for (var index = 0; index < selectedPointIndices.Count; ++index)
        {
            // When the anchor is also a selected point, it is dropped from the selection so it is
            // not drawn twice. isAnchorSelected then makes the anchor use the selected fill.
            if (selectedPointIndices[index] == plotModel.AnchorPointIndex)
            {
                isAnchorSelected = true;
                // Copies the list before removing the anchor index, so the list stored in the plot
                // model's selected-point indices stays unchanged for later renders.
                selectedPointIndices = selectedPointIndices.ToList();
                selectedPointIndices.RemoveAt(index);
                break;
            }
        }
    }

    private static void DrawPlainMarkers(DrawMarkersContext context)
    {
        // deriveFill and deriveStroke are true when the marker has a visible size or stroke but its colour is
        // Undefined or Automatic. Only then is a colour derived from the series.
        var (deriveFill, deriveStroke, markerFill, markerStroke) = GetMarkerColors(context);

        // Limit tinting only applies when a colour is derived. An explicit marker fill and stroke
        // paint every point the same.
        if (deriveFill | deriveStroke)
        {
            if (context.Series is TwoColorLineSeries twoColorLineSeries)
            {
                DrawTwoColorLimitMarkers(context, twoColorLineSeries, deriveFill, deriveStroke, markerFill, markerStroke);
            }
            else if (context.Series is ThreeColorLineSeries threeColorLineSeries)
            {
                DrawThreeColorLimitMarkers(context, threeColorLineSeries, deriveFill, deriveStroke, markerFill, markerStroke);
            }
        }

        DrawRemainingPlainMarkers(context, deriveFill, deriveStroke, markerFill, markerStroke);
    }

    private static void DrawTwoColorLimitMarkers(DrawMarkersContext context, TwoColorLineSeries twoColorLineSeries, bool deriveFill, bool deriveStroke, OxyColor markerFill, OxyColor markerStroke)
    {
        var pointsBelowLimit = new List<ScreenPoint>();
        // Only Y matters here, so X is 0. Screen Y grows downward, so Y at or above the limit's
        // screen Y means a value at or below Limit.
        var limitScreenPoint = context.Series.Transform(new DataPoint(0.0, twoColorLineSeries.Limit));
        for (int index = 0; index < context.ScreenPointsToRender.Count; ++index)
        {
            var renderPoint = context.ScreenPointsToRender[index];
            if (renderPoint.Y >= limitScreenPoint.Y)
            {
                pointsBelowLimit.Add(renderPoint);
                // The index is stepped back after removal so the next element is not skipped.
                // Removed points are left out of the base-colour pass in DrawRemainingPlainMarkers.
                context.ScreenPointsToRender.RemoveAt(index--);
            }
        }

        if (pointsBelowLimit.Count != 0)
        {
            context.Rc.DrawMarkers(pointsBelowLimit, context.LineSeries.MarkerType, context.LineSeries.MarkerOutline, [context.LineSeries.MarkerSize], deriveFill ? twoColorLineSeries.ActualColor2.SaturateBy(MarkerSaturation) : markerFill, deriveStroke ? twoColorLineSeries.ActualColor2.SaturateBy(MarkerSaturation) : markerStroke, context.LineSeries.MarkerStrokeThickness, context.LineSeries.EdgeRenderingMode, context.LineSeries.MarkerResolution, context.BinOffset);
        }
    }

    private static void DrawThreeColorLimitMarkers(DrawMarkersContext context, ThreeColorLineSeries threeColorLineSeries, bool deriveFill, bool deriveStroke, OxyColor markerFill, OxyColor markerStroke)
    {
        var pointsAboveHi = new List<ScreenPoint>();
        var pointsBelowLo = new List<ScreenPoint>();
        var limitHiScreenPoint = context.Series.Transform(new DataPoint(0.0, threeColorLineSeries.LimitHi));
        var limitLoScreenPoint = context.Series.Transform(new DataPoint(0.0, threeColorLineSeries.LimitLo));
        for (int index = 0; index < context.ScreenPointsToRender.Count; ++index)
        {
            var renderPoint = context.ScreenPointsToRender[index];
            // Screen Y at or above-on-screen LimitHi means value >= LimitHi. The else branch means
            // value <= LimitLo. If LimitHi is below LimitLo, the hi test wins.
            if (renderPoint.Y <= limitHiScreenPoint.Y)
            {
                pointsAboveHi.Add(renderPoint);
                context.ScreenPointsToRender.RemoveAt(index--);
            }
            else if (renderPoint.Y >= limitLoScreenPoint.Y)
            {
                pointsBelowLo.Add(renderPoint);
                context.ScreenPointsToRender.RemoveAt(index--);
            }
        }

        if (pointsAboveHi.Count != 0)
        {
            context.Rc.DrawMarkers(pointsAboveHi, context.LineSeries.MarkerType, context.LineSeries.MarkerOutline, [context.LineSeries.MarkerSize], deriveFill ? threeColorLineSeries.ActualColorHi.SaturateBy(MarkerSaturation) : markerFill, deriveStroke ? threeColorLineSeries.ActualColorHi.SaturateBy(MarkerSaturation) : markerStroke, context.LineSeries.MarkerStrokeThickness, context.LineSeries.EdgeRenderingMode, context.LineSeries.MarkerResolution, context.BinOffset);
        }

        if (pointsBelowLo.Count != 0)
        {
            context.Rc.DrawMarkers(pointsBelowLo, context.LineSeries.MarkerType, context.LineSeries.MarkerOutline, [context.LineSeries.MarkerSize], deriveFill ? threeColorLineSeries.ActualColorLo.SaturateBy(MarkerSaturation) : markerFill, deriveStroke ? threeColorLineSeries.ActualColorLo.SaturateBy(MarkerSaturation) : markerStroke, context.LineSeries.MarkerStrokeThickness, context.LineSeries.EdgeRenderingMode, context.LineSeries.MarkerResolution, context.BinOffset);
        }
    }

    private static void DrawRemainingPlainMarkers(DrawMarkersContext context, bool deriveFill, bool deriveStroke, OxyColor markerFill, OxyColor markerStroke)
    {
        // Whatever is left after limit tinting gets the series colour, saturated by
        // MarkerSaturation, or the explicit marker colours.
        var actualMarkerFill = deriveFill ? context.LineSeries.ActualColor.SaturateBy(MarkerSaturation) : markerFill;
        var actualMarkerStroke = deriveStroke ? context.LineSeries.ActualColor.SaturateBy(MarkerSaturation) : markerStroke;

        context.Rc.DrawMarkers(context.ScreenPointsToRender, context.LineSeries.MarkerType, context.LineSeries.MarkerOutline, [context.LineSeries.MarkerSize], actualMarkerFill, actualMarkerStroke, context.LineSeries.MarkerStrokeThickness, context.LineSeries.EdgeRenderingMode, context.LineSeries.MarkerResolution, context.BinOffset);
    }

    private static void DrawSelectedMarkers(DrawMarkersContext context, PlotModelEx plotModel, List<ScreenPoint> selectedPointsToRender)
    {
        var markerFill = context.Series.SelectedMarkerFill;
        if (markerFill == OxyColors.Undefined || markerFill == OxyColors.Automatic)
        {
            markerFill = plotModel.DefaultSelectedMarkerFill;
        }

        var markerStroke = context.Series.SelectedMarkerStroke;
        if (markerStroke == OxyColors.Undefined || markerStroke == OxyColors.Automatic)
        {
            markerStroke = plotModel.DefaultSelectedMarkerStroke;
        }

        context.Rc.DrawMarkers(selectedPointsToRender, context.Series.SelectedMarkerType, context.Series.SelectedMarkerOutline, [context.Series.SelectedMarkerSize], markerFill, markerStroke, context.Series.SelectedMarkerStrokeThickness, context.LineSeries.EdgeRenderingMode, context.LineSeries.MarkerResolution, context.BinOffset);
    }

    private static void DrawAnchorMarker(DrawMarkersContext context, PlotModelEx plotModel, bool isAnchorSelected, ScreenPoint anchorScreenPoint)
    {
        var anchorMarkerFill = context.Series.SelectedMarkerFill;
        if (isAnchorSelected && context.Series.SelectedMarkerType != MarkerType.None)
        {
            ApplyDefaultSelectedFill(ref anchorMarkerFill, plotModel);
        }
        else
        {
            // When the anchor is not also selected, its fill follows the plain marker fill. With
            // no plain markers, it starts from Automatic and is then derived from the limits.
            anchorMarkerFill = context.LineSeries.MarkerType != MarkerType.None ? context.LineSeries.MarkerFill : OxyColors.Automatic;
            // A derived fill is only applied when the line's marker size is positive and not NaN.
            // Otherwise anchorMarkerFill stays Automatic and is passed on as is.
            if (context.LineSeries.MarkerSize > 0.0 && !double.IsNaN(context.LineSeries.MarkerSize))
            {
                if (anchorMarkerFill == OxyColors.Undefined || anchorMarkerFill == OxyColors.Automatic)
                {
                    DeriveAnchorFillFromLimits(context, ref anchorMarkerFill, anchorScreenPoint);
                }
            }
        }

        var anchorMarkerStroke = context.Series.AnchorMarkerStroke;
        if (anchorMarkerStroke == OxyColors.Undefined || anchorMarkerStroke == OxyColors.Automatic)
        {
            anchorMarkerStroke = plotModel.DefaultAnchorMarkerStroke;
        }

        context.Rc.DrawMarkers([anchorScreenPoint], context.Series.AnchorMarkerType, context.Series.AnchorMarkerOutline, [context.Series.AnchorMarkerSize], anchorMarkerFill, anchorMarkerStroke, context.Series.AnchorMarkerStrokeThickness, context.LineSeries.EdgeRenderingMode, context.LineSeries.MarkerResolution, context.BinOffset);
    }

    private static (bool deriveFill, bool deriveStroke, OxyColor markerFill, OxyColor markerStroke) GetMarkerColors(DrawMarkersContext context)
    {
        var markerFill = context.LineSeries.MarkerFill;
        var markerStroke = context.LineSeries.MarkerStroke;
        // NaN sizes or thicknesses are rejected explicitly, because NaN > 0 is already false; this
        // just keeps the intent clear.
        var deriveFill = context.LineSeries.MarkerSize > 0.0 && !double.IsNaN(context.LineSeries.MarkerSize) && (markerFill == OxyColors.Undefined || markerFill == OxyColors.Automatic);
        var deriveStroke = context.LineSeries.MarkerStrokeThickness > 0.0 && !double.IsNaN(context.LineSeries.MarkerStrokeThickness) && (markerStroke == OxyColors.Undefined || markerStroke == OxyColors.Automatic);
        return (deriveFill, deriveStroke, markerFill, markerStroke);
    }

    private static DataPoint GetAnchorPoint(ISelectableDataPointSeries series, LineSeries lineSeries, int anchorPointIndex, ref IReadOnlyList<DataPoint>? computedDataPoints)
    {
        var point = DataPoint.Undefined;
        if (lineSeries.ItemsSource == null)
        {
            // An index beyond the available points leaves the point Undefined, so no anchor is
            // drawn.
            if (anchorPointIndex < lineSeries.Points.Count)
                point = lineSeries.Points[anchorPointIndex];
        }
        else if (anchorPointIndex < series.ComputedPointsCount)
        {
            computedDataPoints = series.ComputedPoints;
            point = computedDataPoints[anchorPointIndex];
        }

        return point;
    }

    private static void DeriveAnchorFillFromLimits(DrawMarkersContext context, ref OxyColor anchorMarkerFill, ScreenPoint anchorScreenPoint)
    {
        bool limitColorApplied = false;
        if (context.Series is TwoColorLineSeries twoColorLineSeries)
        {
            // The same limit rules as the marker passes are used, so the anchor fill matches the
            // colour its region would get as a plain marker.
            if (anchorScreenPoint.Y >= context.Series.Transform(new DataPoint(0.0, twoColorLineSeries.Limit)).Y)
            {
                anchorMarkerFill = twoColorLineSeries.ActualColor2.SaturateBy(MarkerSaturation);
                limitColorApplied = true;
            }
        }
        else if (context.Series is ThreeColorLineSeries threeColorLineSeries)
        {
            if (anchorScreenPoint.Y <= context.Series.Transform(new DataPoint(0.0, threeColorLineSeries.LimitHi)).Y)
            {
                anchorMarkerFill = threeColorLineSeries.ActualColorHi.SaturateBy(MarkerSaturation);
                limitColorApplied = true;
            }
            else if (anchorScreenPoint.Y >= context.Series.Transform(new DataPoint(0.0, threeColorLineSeries.LimitLo)).Y)
            {
                anchorMarkerFill = threeColorLineSeries.ActualColorLo.SaturateBy(MarkerSaturation);
                limitColorApplied = true;
            }
        }

        // Points inside the limits, and series with no limits, fall back to the series colour.
        if (!limitColorApplied)
        {
            anchorMarkerFill = context.LineSeries.ActualColor.SaturateBy(MarkerSaturation);
        }
    }

    private static void ApplyDefaultSelectedFill(ref OxyColor anchorMarkerFill, PlotModelEx plotModel)
    {
        if (anchorMarkerFill == OxyColors.Undefined || anchorMarkerFill == OxyColors.Automatic)
        {
            anchorMarkerFill = plotModel.DefaultSelectedMarkerFill;
        }
    }

    /// <summary>
    /// Holds the shared arguments for the draw passes. ScreenPointsToRender is the same list
    /// instance, so removals in one pass are seen by later passes.
    /// </summary>
    public record DrawMarkersContext(ISelectableDataPointSeries Series, IRenderContext Rc, IList<ScreenPoint> ScreenPointsToRender, LineSeries LineSeries, ScreenPoint BinOffset)
    {
        public ISelectableDataPointSeries Series { get; init; } = Series;
        public IRenderContext Rc { get; init; } = Rc;
        public IList<ScreenPoint> ScreenPointsToRender { get; init; } = ScreenPointsToRender;
        public LineSeries LineSeries { get; init; } = LineSeries;
        public ScreenPoint BinOffset { get; init; } = BinOffset;
    }
}
