/*
 * Extends an OxyPlot model with per-series point selection, an anchor point, tracker (tooltip)
 * refresh for a selected line point, and colours read from WPF application resources. Select is
 * the entry point that changes selection state. It keeps the chosen indices in
 * _selectedPointIndices, moves the anchor, works out what was added and removed, and then raises
 * SelectedPointsChanged and AnchorPointChanged. OnPlotViewAttached and OnPlotViewDetached start
 * and stop listening to the axis and series collections. While listening, new axes get the default
 * style, and removed series are dropped from the selection. The selection getters return filtered
 * snapshots, never the internal lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Trace.Core.Extensions;
using System.Windows;
using System.Windows.Media;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace Landalia.Trace.Ui.PlotViewEx;

public class PlotModelEx : PlotModel
{
    /// <summary>
    /// Controls how Select moves the anchor. None, FirstOrNone and LastOrNone clear the anchor
    /// before any points are processed. NoChange and the default branch leave the anchor untouched.
    /// </summary>
    public enum AnchorType
    {
        None,
        NoChange,
        First,
        Last,
        /// <summary>
        /// Unlike First and Last, these leave no anchor when no requested series has a valid index,
        /// because the anchor was already cleared up front.
        /// </summary>
        FirstOrNone,
        LastOrNone,
    }

    /// <summary>
    /// These are the base model's own collections, kept so the same instances can be subscribed to
    /// and unsubscribed from.
    /// </summary>
    private readonly ElementCollection<Axis> _axes;
    private readonly ElementCollection<Series> _series;
    /// <summary>
    /// True only between OnPlotViewAttached and OnPlotViewDetached. It guards against subscribing
    /// twice and gates restyling.
    /// </summary>
    private bool _listeningToThemeChanges;
    private bool _useDefaultStyle;
    /// <summary>
    /// Indices are kept in the order they were added. Select never leaves an entry with an empty
    /// list, because an entry is removed when toggling empties it.
    /// </summary>
    internal Dictionary<ISelectableDataPointSeries, List<int>> _selectedPointIndices = new Dictionary<ISelectableDataPointSeries, List<int>>();

    public OxyColor DefaultAnchorMarkerStroke { get; set; } = OxyColors.Automatic;

    public OxyColor DefaultSelectedMarkerFill { get; set; } = OxyColors.Automatic;

    public OxyColor DefaultSelectedMarkerStroke { get; set; } = OxyColors.Automatic;

    /// <summary>
    /// -1 means no anchor. AnchorPoint also treats a null AnchorPointSeries as no anchor.
    /// </summary>
    public int AnchorPointIndex { get; private set; } = -1;

    public PlotModelEx()
        : this(true)
    {
    }

    public PlotModelEx(bool useDefaultStyle)
    {
        _useDefaultStyle = useDefaultStyle;
        _axes = base.Axes;
        _series = base.Series;
    }

    public bool UseDefaultStyle
    {
        get => _useDefaultStyle;
        // Turning the style off does not restore earlier colours. Turning it on restyles right
        // away only while a plot view is attached; otherwise the style is applied on the next
        // attach.
        set
        {
            if (_useDefaultStyle == value)
            {
                return;
            }

            _useDefaultStyle = value;
            if (!_listeningToThemeChanges || !_useDefaultStyle)
            {
                return;
            }

            ApplyDefaultStyle();
        }
    }
    public event EventHandler<AnchorPointChangedEventArgs> AnchorPointChanged;
    public event EventHandler<SelectedPointsChangedEventArgs> SelectedPointsChanged;
    public event EventHandler<IPlotView> PlotViewAttached;
    public event EventHandler<IPlotView> PlotViewDetached;
    public ISelectableDataPointSeries AnchorPointSeries { get; private set; }

    /// <summary>
    /// Resolves the anchor to a data point, or returns DataPoint.Undefined when there is no anchor
    /// or the stored index is now past the end of the data.
    /// </summary>
    public DataPoint AnchorPoint
    {
        get
        {
            DataPoint anchorPoint = DataPoint.Undefined;
            if (AnchorPointSeries is null || AnchorPointIndex == -1)
            {
                return anchorPoint;
            }

            // A DataPointSeries with no ItemsSource holds its data in Points, so the index is
            // checked against Points.Count. Other series are read through ComputedPoints.
            if (AnchorPointSeries is DataPointSeries dataPointSeries && (dataPointSeries.ItemsSource is null))
            {
                if (AnchorPointIndex < dataPointSeries.Points.Count)
                {
                    anchorPoint = dataPointSeries.Points[AnchorPointIndex];
                }
            }
            else if (AnchorPointIndex < AnchorPointSeries.ComputedPointsCount)
            {
                anchorPoint = AnchorPointSeries.ComputedPoints[AnchorPointIndex];
            }

            return anchorPoint;
        }
    }

    /// <summary>
    /// Returns a fresh snapshot rather than the internal lists. Indices at or beyond the series'
    /// current ComputedPointsCount are dropped, because the data may have shrunk since selection. A
    /// series left with no indices is omitted.
    /// </summary>
    public IReadOnlyDictionary<ISelectableDataPointSeries, IReadOnlyList<int>> SelectedPointIndices
    {
        get
        {
            Dictionary<ISelectableDataPointSeries, IReadOnlyList<int>> selectedPointIndices = new Dictionary<ISelectableDataPointSeries, IReadOnlyList<int>>();
            foreach (KeyValuePair<ISelectableDataPointSeries, List<int>> item in _selectedPointIndices)
            {
                ISelectableDataPointSeries series = item.Key;
                List<int> pointIndices = item.Value;
                int pointsCount = series.ComputedPointsCount;
                List<int> validIndices = pointIndices.Where((int x) => x < pointsCount).ToList();
                if (validIndices.Count != 0)
                {
                    selectedPointIndices.Add(series, validIndices.AsReadOnlyList());
                }
            }

            return selectedPointIndices;
        }
    }

    /// <summary>
    /// Same filtering as SelectedPointIndices, but maps each surviving index to its DataPoint.
    /// Example: indices [2, 7] on a series that now has 5 computed points yield only the point at
    /// index 2.
    /// </summary>
    public IReadOnlyDictionary<ISelectableDataPointSeries, IReadOnlyList<DataPoint>> SelectedPoints
    {
        get
        {
            Dictionary<ISelectableDataPointSeries, IReadOnlyList<DataPoint>> selectedPoints = new Dictionary<ISelectableDataPointSeries, IReadOnlyList<DataPoint>>();
            foreach (KeyValuePair<ISelectableDataPointSeries, List<int>> item in _selectedPointIndices)
            {
                ISelectableDataPointSeries series = item.Key;
                List<int> pointIndices = item.Value;
                int pointsCount = series.ComputedPointsCount;
                List<DataPoint> list;
                if (series is DataPointSeries { ItemsSource: null } dataPointSeries)
                {
                    list = (from x in pointIndices
                            where x < pointsCount
                            select dataPointSeries.Points[x]).ToList();
                }
                else
                {
                    IReadOnlyList<DataPoint> computedPoints = series.ComputedPoints;
                    list = (from x in pointIndices
                            where x < pointsCount
                            select computedPoints[x]).ToList();
                }

                if (list.Count != 0)
                {
                    selectedPoints.Add(series, list.AsReadOnlyList());
                }
            }

            return selectedPoints;
        }
    }

    public TrackerHitResult TrackerHitResult { get; set; }

    /// <summary>
    /// Redraws with a data update, then moves the tracker to the first point of the selected line
    /// series. This happens only when the current TrackerHitResult belongs to that series.
    /// Otherwise the tracker is hidden and TrackerHitResult is cleared.
    /// </summary>
    public void UpdateTooltip()
    {
        InvalidatePlot(updateData: true);
        (LineSeries, DataPoint)? seletedPoint = GetSeletedPoint();
        if (seletedPoint.HasValue)
        {
            (LineSeries, DataPoint) valueOrDefault = seletedPoint.GetValueOrDefault();
            LineSeries lineSeries = valueOrDefault.Item1;
            if (lineSeries != null)
            {
                DataPoint point = valueOrDefault.Item2;
                TrackerHitResult trackerHitResult = TrackerHitResult;
                if (trackerHitResult != null && trackerHitResult.Series == lineSeries)
                {
                    ScreenPoint screenPoint = lineSeries.Transform(point);
                    // If the point has scrolled or zoomed out of the client area, the tracker is
                    // hidden, but TrackerHitResult is kept so a later call can show it again.
                    if (base.PlotView.ClientArea.Contains(screenPoint))
                    {
                        trackerHitResult.DataPoint = point;
                        trackerHitResult.Position = screenPoint;
                        base.PlotView.HideTracker();
                        base.PlotView.ShowTracker(trackerHitResult);
                        RaiseTrackerChanged(trackerHitResult);
                    }
                    else
                    {
                        base.PlotView.HideTracker();
                    }

                    return;
                }
            }
        }

        base.PlotView.HideTracker();
        TrackerHitResult = null;
    }

    /// <summary>
    /// Clears TrackerHitResult as well as hiding the tracker, so a later UpdateTooltip has nothing
    /// to reposition until a new hit result is assigned.
    /// </summary>
    public void HideTooltip()
    {
        InvalidatePlot(updateData: true);
        base.PlotView.HideTracker();
        TrackerHitResult = null;
    }

    /// <summary>
    /// Resets the state directly. No SelectedPointsChanged or AnchorPointChanged event is raised
    /// and the plot is not invalidated. AnchorPoint reports Undefined afterwards because the series
    /// is null.
    /// </summary>
    public void ClearSelection()
    {
        _selectedPointIndices = new Dictionary<ISelectableDataPointSeries, List<int>>();
        AnchorPointSeries = null;
        AnchorPointIndex = 0;
    }

    /// <summary>
    /// Replaces the current selection with the given points, without toggling, and raises events.
    /// </summary>
    public bool Select(IDictionary<ISelectableDataPointSeries, IList<int>> pointIndices, AnchorType anchor)
    {
        return Select(pointIndices, anchor, append: false, toggle: false, select: true, null, raiseEvents: true);
    }

    /// <summary>
    /// Returns true when the selection or the anchor changed, and invalidates the plot in that
    /// case. With append false, the old selection is moved into removedIndices and the new one is
    /// built into an empty dictionary. With toggle true, already-selected requested indices are
    /// deselected. With select false, only the anchor can move. A non-null newAnchorPointSeries
    /// limits which series may take the anchor.
    /// </summary>
    public bool Select(IDictionary<ISelectableDataPointSeries, IList<int>> pointIndices, AnchorType anchor, bool append = false, bool toggle = false, bool select = true, ISelectableDataPointSeries? newAnchorPointSeries = null, bool raiseEvents = true)
    {
        bool isReplacingSelection = false;
        bool selectionChanged = false;
        ISelectableDataPointSeries previousAnchorPointSeries = AnchorPointSeries;
        int previousAnchorPointIndex = AnchorPointIndex;
        Dictionary<ISelectableDataPointSeries, List<int>> addedIndices = new Dictionary<ISelectableDataPointSeries, List<int>>();
        Dictionary<ISelectableDataPointSeries, List<int>> removedIndices = new Dictionary<ISelectableDataPointSeries, List<int>>();
        // The tuple swap hands the whole previous selection to removedIndices and starts
        // _selectedPointIndices from the empty dictionary just created, without copying any lists.
        if (!append && _selectedPointIndices.Count != 0)
        {
            (removedIndices, _selectedPointIndices) = (_selectedPointIndices, removedIndices);
            isReplacingSelection = true;
        }

        if (anchor == AnchorType.None || anchor == AnchorType.FirstOrNone || anchor == AnchorType.LastOrNone)
        {
            AnchorPointSeries = null;
            AnchorPointIndex = -1;
        }

        if (pointIndices != null)
        {
            SelectRequestedPoints(new SelectContext(pointIndices, anchor, append, toggle, select, newAnchorPointSeries, raiseEvents), addedIndices, removedIndices, ref selectionChanged);
        }

        // Replacing always first removes everything, so the plain add/remove flags must be
        // rechecked to see whether the result differs from before.
        if (isReplacingSelection)
        {
            RecomputeChangeAfterReplace(ref selectionChanged, addedIndices, removedIndices);
        }

        bool result = ReportChanges(raiseEvents, selectionChanged, previousAnchorPointSeries, previousAnchorPointIndex, addedIndices, removedIndices);

        if (result)
        {
            InvalidatePlot(updateData: false);
        }

        return result;
    }
    /// <summary>
    /// Styling and collection subscriptions happen only on the first attach after a detach. The
    /// PlotViewAttached event is raised on every call.
    /// </summary>
    public void OnPlotViewAttached(IPlotView plotView)
    {
        if (!_listeningToThemeChanges)
        {
            if (UseDefaultStyle)
            {
                ApplyDefaultStyle();
            }

            _axes.CollectionChanged += DefinedAxesChanged;
            _series.CollectionChanged += DefinedSeriesChanged;
            _listeningToThemeChanges = true;
        }

        PlotViewAttached?.Invoke(this, plotView);
    }

    /// <summary>
    /// After detaching, series removed from the model no longer drop out of the selection, and new
    /// axes are not restyled.
    /// </summary>
    public void OnPlotViewDetached(IPlotView plotView)
    {
        if (_listeningToThemeChanges)
        {
            _axes.CollectionChanged -= DefinedAxesChanged;
            _series.CollectionChanged -= DefinedSeriesChanged;
            _listeningToThemeChanges = false;
        }

        PlotViewDetached?.Invoke(this, plotView);
    }

    /// <summary>
    /// Restyles unconditionally, even when UseDefaultStyle is false or no view is attached.
    /// </summary>
    public void ApplicationThemeChanged()
    {
        ApplyDefaultStyle();
    }

    private (LineSeries, DataPoint)? GetSeletedPoint()
    {
        return (from pair in SelectedPoints
                select pair.Key is LineSeries lineSeries
                    ? (lineSeries, pair.Value.FirstOrDefault())
                    : ((LineSeries, DataPoint)?)null).FirstOrDefault();
    }

    /// <summary>
    /// Only entries with a non-empty index list whose series is in this model's Series are
    /// processed. The filtered list is materialised with ToList before the loop. A series whose
    /// indices are all invalid is skipped without touching the selection or the anchor.
    /// </summary>
    private void SelectRequestedPoints(SelectContext context, Dictionary<ISelectableDataPointSeries, List<int>> addedIndices, Dictionary<ISelectableDataPointSeries, List<int>> removedIndices, ref bool selectionChanged)
    {
        foreach (var item in context.PointIndices.Where((KeyValuePair<ISelectableDataPointSeries, IList<int>> s) => s.Value != null && s.Value.Count != 0 && (from x in base.Series
                                                                                                                                                                  where x == s.Key
                                                                                                                                                                  select x).Any()).ToList())
        {
            List<int> validIndices = new List<int>();
            HashSet<int> seenIndices = new HashSet<int>();

            CollectValidIndices(item, validIndices, seenIndices);

            if (validIndices.Count == 0)
            {
                continue;
            }

            AddOrToggleIndices(context, item, validIndices, addedIndices, removedIndices, ref selectionChanged);

            UpdateAnchor(context, item, validIndices);
        }
    }

    /// <summary>
    /// Walks the request from the end and inserts at the front, so each duplicate keeps its last
    /// position. Example: [5, 3, 5, -1] with 10 points yields [3, 5]; -1 and indices at or past
    /// ComputedPointsCount are dropped.
    /// </summary>
    private void CollectValidIndices(KeyValuePair<ISelectableDataPointSeries, IList<int>> selection, List<int> validIndices, HashSet<int> seenIndices)
    {
        int pointsCount = selection.Key.ComputedPointsCount;
        for (int i = selection.Value.Count - 1; i >= 0; i--)
        {
            int pointIndex = selection.Value[i];
            if (pointIndex >= 0 && pointIndex < pointsCount && !seenIndices.Contains(pointIndex))
            {
                validIndices.Insert(0, pointIndex);
                seenIndices.Add(pointIndex);
            }
        }
    }

    /// <summary>
    /// The existing list in _selectedPointIndices is changed in place. A list created here for a
    /// new series is stored by AddNewIndices only if something gets added.
    /// </summary>
    private void AddOrToggleIndices(SelectContext context, KeyValuePair<ISelectableDataPointSeries, IList<int>> selection, List<int> validIndices, Dictionary<ISelectableDataPointSeries, List<int>> addedIndices, Dictionary<ISelectableDataPointSeries, List<int>> removedIndices, ref bool selectionChanged)
    {
        // With select false the selection is left alone, but the caller still runs UpdateAnchor,
        // so the anchor can move by itself.
        if (!context.DoSelect)
        {
            return;
        }

        bool hasEntry;
        if (_selectedPointIndices.TryGetValue(selection.Key, out var selectedIndices))
        {
            hasEntry = true;
        }
        else
        {
            selectedIndices = new List<int>();
            hasEntry = false;
        }

        List<int> inBoth = selectedIndices.Intersect(validIndices).ToList();
        // inBoth is computed before removal, so removedIndices records exactly the indices
        // deselected by the toggle. Without toggle those indices stay selected and are just not
        // added again.
        if (context.DoToggle && selectedIndices.RemoveAll((int x) => inBoth.Contains(x)) != 0)
        {
            if (!removedIndices.TryGetValue(selection.Key, out List<int> removedForSeries))
            {
                removedForSeries = new List<int>();
                removedIndices.Add(selection.Key, removedForSeries);
            }

            removedForSeries.AddRange(inBoth);
            selectionChanged = true;
        }

        AddNewIndices(selection, validIndices, selectedIndices, inBoth, addedIndices, ref selectionChanged, ref hasEntry);
    }

    /// <summary>
    /// Each processed series overwrites the anchor in turn, so with several series the last one
    /// processed wins unless NewAnchorPointSeries restricts it.
    /// </summary>
    private void UpdateAnchor(SelectContext context, KeyValuePair<ISelectableDataPointSeries, IList<int>> selection, List<int> validIndices)
    {
        if (context.NewAnchorPointSeries != null && selection.Key != context.NewAnchorPointSeries)
        {
            return;
        }

        switch (context.Anchor)
        {
            default:
                return;
            // "First" and "Last" refer to the order after deduplication in CollectValidIndices, not to the
            // index values.
            case AnchorType.First:
            case AnchorType.FirstOrNone:
                AnchorPointSeries = selection.Key;
                AnchorPointIndex = validIndices[0];
                return;
            case AnchorType.Last:
            case AnchorType.LastOrNone:
                break;
        }

        AnchorPointSeries = selection.Key;
        AnchorPointIndex = validIndices[validIndices.Count - 1];
    }

    /// <summary>
    /// Appends the indices not already selected, in request order, and records them in
    /// addedIndices. Example: selected [1, 4] and request [4, 6] without toggle adds only 6, giving
    /// [1, 4, 6].
    /// </summary>
    private void AddNewIndices(KeyValuePair<ISelectableDataPointSeries, IList<int>> selection, List<int> validIndices, List<int> selectedIndices, List<int> inBoth, Dictionary<ISelectableDataPointSeries, List<int>> addedIndices, ref bool selectionChanged, ref bool hasEntry)
    {
        List<int> newIndices = validIndices.Except(inBoth).ToList();
        if (newIndices.Count != 0)
        {
            selectedIndices.AddRange(newIndices);
            if (!hasEntry)
            {
                _selectedPointIndices.Add(selection.Key, selectedIndices);
            }

            if (!addedIndices.TryGetValue(selection.Key, out List<int> addedForSeries))
            {
                addedForSeries = new List<int>();
                addedIndices.Add(selection.Key, addedForSeries);
            }

            addedForSeries.AddRange(newIndices);
            selectionChanged = true;
        }
        else if (selectedIndices.Count == 0 && hasEntry)
        {
            // The toggle removed every index and nothing new was added, so the empty entry is
            // dropped to keep SelectedPointIndices free of empty lists.
            _selectedPointIndices.Remove(selection.Key);
        }
    }

    /// <summary>
    /// Decides whether a replacing Select really changed anything. Example: old {S: [1, 2]} and
    /// request {S: [1, 2]} give equal added and removed lists, so no change. A request of [2, 1]
    /// counts as changed because the comparison is order-sensitive.
    /// </summary>
    private void RecomputeChangeAfterReplace(ref bool selectionChanged, Dictionary<ISelectableDataPointSeries, List<int>> addedIndices, Dictionary<ISelectableDataPointSeries, List<int>> removedIndices)
    {
        // Nothing was added, but the old non-empty selection was cleared, so that is a change.
        if (!selectionChanged)
        {
            selectionChanged = true;
            return;
        }

        if (addedIndices.Count == removedIndices.Count)
        {
            selectionChanged = false;
            {
                foreach (KeyValuePair<ISelectableDataPointSeries, List<int>> item in addedIndices)
                {
                    if (!removedIndices.TryGetValue(item.Key, out List<int> value) || !item.Value.SequenceEqual(value))
                    {
                        selectionChanged = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true if either the selection or the anchor moved, even when no event is raised.
    /// AnchorPointChanged is raised only when both the previous and the new anchor series are
    /// non-null. Clearing or first setting an anchor changes the result but raises no event.
    /// </summary>
    private bool ReportChanges(bool raiseEvents, bool selectionChanged, ISelectableDataPointSeries anchorPointSeries, int anchorPointIndex, Dictionary<ISelectableDataPointSeries, List<int>> addedIndices, Dictionary<ISelectableDataPointSeries, List<int>> removedIndices)
    {
        bool changed = false;
        if (selectionChanged)
        {
            changed = true;
            if (raiseEvents && SelectedPointsChanged != null)
            {
                // ToDictionary copies the dictionaries, but the lists inside are the same
                // instances built during Select.
                SelectedPointsChanged(this, new SelectedPointsChangedEventArgs(addedIndices.ToDictionary((KeyValuePair<ISelectableDataPointSeries, List<int>> x) => x.Key, (KeyValuePair<ISelectableDataPointSeries, List<int>> x) => (IList<int>)x.Value), removedIndices.ToDictionary((KeyValuePair<ISelectableDataPointSeries, List<int>> x) => x.Key, (KeyValuePair<ISelectableDataPointSeries, List<int>> x) => (IList<int>)x.Value)));
            }
        }

        if (AnchorPointSeries != anchorPointSeries || AnchorPointIndex != anchorPointIndex)
        {
            changed = true;
            if (raiseEvents && AnchorPointChanged != null && AnchorPointSeries != null && anchorPointSeries != null)
            {
                AnchorPointChanged(this, new AnchorPointChangedEventArgs(new KeyValuePair<ISelectableDataPointSeries, int>(anchorPointSeries, anchorPointIndex), new KeyValuePair<ISelectableDataPointSeries, int>(AnchorPointSeries, AnchorPointIndex)));
            }
        }

        return changed;
    }

    private void DefinedAxesChanged(object? sender, ElementCollectionChangedEventArgs<Axis> e)
    {
        if (!_listeningToThemeChanges || !UseDefaultStyle)
        {
            return;
        }

        ApplyDefaultAxisStyle();
    }

    /// <summary>
    /// Runs whenever series are added or removed while attached, whether or not the default style
    /// is on. Selections and anchors on removed series are discarded. Unlike Select, the anchor
    /// event here is raised even when the new anchor is null, and the plot is not invalidated.
    /// </summary>
    private void DefinedSeriesChanged(object? sender, ElementCollectionChangedEventArgs<Series> e)
    {
        ISelectableDataPointSeries anchorPointSeries = AnchorPointSeries;
        int anchorPointIndex = AnchorPointIndex;
        Dictionary<ISelectableDataPointSeries, IList<int>> removedIndices = new Dictionary<ISelectableDataPointSeries, IList<int>>();
        foreach (ISelectableDataPointSeries item in e.RemovedItems.OfType<ISelectableDataPointSeries>())
        {
            if (_selectedPointIndices.TryGetValue(item, out var value))
            {
                removedIndices.Add(item, value);
                _selectedPointIndices.Remove(item);
            }

            if (AnchorPointSeries == item)
            {
                AnchorPointSeries = null;
                AnchorPointIndex = -1;
            }
        }

        if (SelectedPointsChanged != null && removedIndices.Count != 0)
        {
            // Passes null for the added indices because removing series can only deselect.
            SelectedPointsChanged(this, new SelectedPointsChangedEventArgs(null, removedIndices));
        }

        if (AnchorPointChanged != null && (AnchorPointSeries != anchorPointSeries || AnchorPointIndex != anchorPointIndex))
        {
            AnchorPointChanged(this, new AnchorPointChangedEventArgs(new KeyValuePair<ISelectableDataPointSeries, int>(anchorPointSeries, anchorPointIndex), new KeyValuePair<ISelectableDataPointSeries, int>(AnchorPointSeries, AnchorPointIndex)));
        }
    }

    /// <summary>
    /// Looks up theme colours by resource key and falls back to fixed RGB values when a key is
    /// missing or is neither a Color nor a SolidColorBrush. The selected-marker fill and stroke
    /// share one colour. The axis step at the end also invalidates the plot.
    /// </summary>
    private void ApplyDefaultStyle()
    {
        object backgroundResource = Application.Current.TryFindResource("PaneContentNormalBackgroundBrush");
        object foregroundResource = Application.Current.TryFindResource("ThemeFgColor");
        object foregroundP1Resource = Application.Current.TryFindResource("ThemeFgP1Color");
        object anchorPointResource = Application.Current.TryFindResource("AnchorPointColor");
        OxyColor backgroundColor = GetOxyColor(backgroundResource, OxyColor.FromRgb(30, 30, 30));
        OxyColor foregroundColor = GetOxyColor(foregroundResource, OxyColor.FromRgb(128, 128, 128));
        OxyColor foregroundP1Color = GetOxyColor(foregroundP1Resource, OxyColor.FromRgb(128, 128, 128));
        DefaultAnchorMarkerStroke = GetOxyColor(anchorPointResource, OxyColor.FromRgb(201, 201, 201));
        DefaultSelectedMarkerStroke = foregroundP1Color;
        DefaultSelectedMarkerFill = foregroundP1Color;
        base.Background = backgroundColor;
        base.PlotAreaBackground = backgroundColor;
        base.PlotAreaBorderThickness = new OxyThickness(0.0);
        base.SubtitleColor = foregroundP1Color;
        base.TitleColor = foregroundP1Color;
        base.TextColor = foregroundColor;
        ApplyDefaultAxisStyle();
    }

    /// <summary>
    /// Restyles every axis in the model, not just newly added ones. It invalidates without a data
    /// update because only appearance changes.
    /// </summary>
    private void ApplyDefaultAxisStyle()
    {
        object foregroundP2Resource = Application.Current.TryFindResource("ThemeFgP2Color");
        object gridlineResource = Application.Current.TryFindResource("GridlineColor");
        OxyColor foregroundP2Color = GetOxyColor(foregroundP2Resource, OxyColor.FromRgb(128, 128, 128));
        OxyColor gridlineColor = GetOxyColor(gridlineResource, OxyColor.FromRgb(128, 128, 128));
        foreach (Axis item in _axes)
        {
            item.MinorGridlineStyle = LineStyle.None;
            item.MajorGridlineColor = gridlineColor;
            item.AxislineStyle = LineStyle.None;
            item.MinorTicklineColor = foregroundP2Color;
            item.TicklineColor = foregroundP2Color;
        }

        InvalidatePlot(updateData: false);
    }

    /// <summary>
    /// Accepts either a WPF Color or a SolidColorBrush's colour. Any other resource type, including
    /// null from a failed lookup, gives the fallback.
    /// </summary>
    private OxyColor GetOxyColor(object input, OxyColor fallback)
    {
        if (input is not Color color)
        {
            if (input is not SolidColorBrush solidColorBrush)
            {
                return fallback;
            }

            return Convert(solidColorBrush.Color);
        }

        return Convert(color);
    }

    /// <summary>
    /// Copies all four channels, so resource alpha (transparency) is kept in the OxyPlot colour.
    /// </summary>
    private OxyColor Convert(Color color)
    {
        return OxyColor.FromArgb(color.A, color.R, color.G, color.B);
    }

    /// <summary>
    /// Bundles the Select arguments so the helper methods share one set of flags instead of long
    /// parameter lists.
    /// </summary>
    private sealed record SelectContext(IDictionary<ISelectableDataPointSeries, IList<int>> PointIndices, AnchorType Anchor, bool DoAppend, bool DoToggle, bool DoSelect, ISelectableDataPointSeries NewAnchorPointSeries, bool DoRaiseEvents);
}
