/*
 * Draws the trace channels of a WPF tab on a DynamicDataDisplay plotter and keeps the overlays on
 * top of it in step with the visible range. UpdateGraph first runs ProcessMathFunc, which adds or
 * drops derived channels in ViewModel.TraceData. It then rebuilds every curve, stores each
 * channel's position in the charts list as ChartIndex and sets viewModelLoaded. After that, every
 * layout pass refreshes the point-name labels, the RMS labels and the detail view, which swaps in
 * a trimmed, marker-bearing curve once fewer than 1000 samples are visible. Checkbox, combo box
 * and mouse handlers change the flags that UpdateGraph reads and then redraw, most of them with a
 * fit to view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.util;
using BelneVel.WorkVisual.Trace.Analysis.View.Controls;
using Microsoft.Research.DynamicDataDisplay;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.Filters;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;

using Point = System.Windows.Point;



namespace BelneVel.WorkVisual.Trace.Analysis.View {
    /// <summary>
    /// Schnittstellenlogik für OsziTabView.xaml
    /// </summary>
    public partial class OsziTabView {
        #region fields
        /// <summary>
        /// Pointer position taken at left-button press. MoveGraphsEnd compares it with the release
        /// position to tell a drag from a plain click.
        /// </summary>
        private Point currentMousePosition;
        /// <summary>
        /// When true, UpdateGraph scales each curve by a height-ratio factor instead of the
        /// channel's own Scaling value.
        /// </summary>
        private bool AutoScaleState = false;
        private bool OffsetChangedState = false;
        /// <summary>
        /// Set by the auto-scale toggles. OnActivateGraph clears it after one FitToView, the first
        /// time it makes an activated channel's curve visible.
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Cache for the localized RMS label prefix, filled by RMSDisplayName on first use.
        /// </summary>
        private string rmsString;

        /// <summary>
        /// RMS labels in creation order. UpdateRMSLabels uses each label's position in this list to
        /// stack the labels vertically.
        /// </summary>
        private readonly List<RMSTextContainer> rmsTextContainers = new List<RMSTextContainer>();
        /// <summary>
        /// Curves of the last UpdateGraph pass, indexed by each channel's ChartIndex. A bitfield
        /// channel fills sixteen consecutive slots and every other channel fills one.
        /// </summary>
        private readonly List<LineAndMarker<ElementMarkerPointsGraph>> charts = new List<LineAndMarker<ElementMarkerPointsGraph>>();

        /// <summary>
        /// Filled lazily from DataContext by the ViewModel property, which also subscribes
        /// GraphUpdateRequired when it does.
        /// </summary>
        private IOsziTabViewModel viewModel;
        /// <summary>
        /// False until the first UpdateGraph finishes. Until then the layout handler and the
        /// render-stairs, brush, math-function and scaling handlers do nothing.
        /// </summary>
        private bool viewModelLoaded;
        #endregion
        #region ctors

        /// <summary>
        /// Wires the load, layout and drag handlers. The view model is not touched here, because
        /// DataContext may not be set yet and the ViewModel property throws without it.
        /// </summary>
        public OsziTabView() {
            InitializeComponent();

            Loaded += OsziTabView_Loaded;

            plotter.LayoutUpdated += PlotterLayoutUpdated;
            plotter.MouseLeftButtonDown += MoveGraphsBegin;
            plotter.MouseLeftButtonUp += MoveGraphsEnd;

            // Treats the first entry of the plotter's context menu as the fit-to-view command. If
            // that entry is not a MenuItem, no handler is attached.
            var menuItem = plotter.ContextMenu.Items.GetItemAt( 0 ) as MenuItem;
            if ( menuItem != null )
                menuItem.Click += FitToViewMenuItemClick;
        }

        #endregion
        #region properties

        /// <summary>
        /// When true, UpdateGraph sums each channel's values so that the channel mean is subtracted
        /// from every sample, centering the curve on zero. When false the sum stays 0 and nothing
        /// is subtracted.
        /// </summary>
        public bool AutoScaleMoveState { get; set; }

        /// <summary>
        /// Built once from the resource string plus ": " and cached. Because the check is
        /// IsNullOrEmpty, an empty cached value is rebuilt on the next access.
        /// </summary>
        private string RMSDisplayName {
            get { return string.IsNullOrEmpty( rmsString ) ? rmsString = ViewModel.Resources.Strings["TraceAnalysis#RMS"] + ": " : rmsString; }
        }

        /// <summary>
        /// Casts DataContext to the concrete OsziTabViewModel, caches it and subscribes
        /// GraphUpdateRequired only on the first successful cast. Later DataContext changes are not
        /// picked up. While DataContext is null or of another type, every access throws
        /// ArgumentException.
        /// </summary>
        private IOsziTabViewModel ViewModel {
            get {
                if ( viewModel == null ) {
                    viewModel = DataContext as OsziTabViewModel;
                    if ( viewModel != null )
                        viewModel.GraphUpdateRequired += OnGraphUpdateRequired;
                }
                if ( viewModel == null )
                    throw new ArgumentException( "ViewModel of Oszitab has wrong type or is null" );
                return viewModel;
            }
        }

        #endregion

        /// <summary>
        /// Unsubscribes only if the view model was ever resolved, so disposing a view that never
        /// loaded does not touch DataContext.
        /// </summary>
        protected override void OnDisposing( bool disposing ) {
            if ( viewModel != null )
                viewModel.GraphUpdateRequired -= OnGraphUpdateRequired;

            base.OnDisposing( disposing );
        }

        #region methods

        /// <summary>
        /// Marks the view dirty so that OnActivateGraph fits the view again, then redraws with the
        /// new scaling mode.
        /// </summary>
        private void AutoScaleChecked( object sender, RoutedEventArgs e ) {
            AutoScaleState = true;
            isDirty = true;
            UpdateGraph();
        }

        /// <summary>
        /// Redraws so that the mean subtraction in UpdateGraph takes effect, fitting the view to
        /// the recentered curves.
        /// </summary>
        private void AutoScaleMoveChecked( object sender, RoutedEventArgs e ) {
            AutoScaleMoveState = true;
            UpdateGraph( true );
        }

        private void AutoScaleMoveUnchecked( object sender, RoutedEventArgs e ) {
            AutoScaleMoveState = false;
            UpdateGraph( true );
        }

        private void AutoScaleUnchecked( object sender, RoutedEventArgs e ) {
            AutoScaleState = false;
            isDirty = true;
            UpdateGraph();
        }

        /// <summary>
        /// Converts a pixel distance (half the element's width plus spacing) into data units along
        /// X. For example, a visible width of 10 over 500 px gives 0.02 per pixel, so a 100 px wide
        /// element with spacing 5 yields 0.02 * (50 + 5) = 1.1.
        /// </summary>
        private double CalculateXCoordinate( FrameworkElement element, double spacing ) {
            double unitX = plotter.Visible.Width / plotter.RenderSize.Width;
            double containerCenterX = element.ActualWidth / 2.0;

            return unitX * ( containerCenterX + spacing );
        }

        /// <summary>
        /// Same conversion along Y, using the visible height per rendered pixel height and half the
        /// element's height.
        /// </summary>
        private double CalculateYCoordinate( FrameworkElement element, double spacing ) {
            double unitY = plotter.Visible.Height / plotter.RenderSize.Height;
            double containerCenterY = element.ActualHeight / 2.0;

            return unitY * ( containerCenterY + spacing );
        }

        private void ColorPickerSelectedColorChanged( object sender, RoutedEventArgs e ) {
            UpdateGraph();
        }

        /// <summary>
        /// Turns automatic fitting off around the explicit FitToView and back on afterwards.
        /// Handled stops the click from going further.
        /// </summary>
        private void FitToViewMenuItemClick( object sender, RoutedEventArgs e ) {
            plotter.Viewport.AutoFitToView = false;
            plotter.FitToView();
            plotter.Viewport.AutoFitToView = true;
            e.Handled = true;
        }

        /// <summary>
        /// Copies all samples into ret via GetRange, then lets the selected MathFuncHelper routine
        /// write its result into that copy while reading from source. The "1%" variants use integer
        /// division, so 250 samples give a width of 2 and fewer than 100 samples give 0. Any other
        /// type string throws ArgumentOutOfRangeException.
        /// </summary>
        private List<double> GetNewValuesByFunction( FullChannelDataSet source, string type ) {
            var ret = source.GetRange( 0, source.Count );
            var onePercentIndex = source.Count / 100;
            switch ( type ) {
                case "Mean":
                    MathFuncHelper.MeanMathFunc( source, ret );
                    break;
                case "Differential":
                    MathFuncHelper.DifferentialMathFunc( source, ret );
                    break;
                case "Integral":
                    MathFuncHelper.IntegralMathFunc( source, ret );
                    break;
                case "HullMax 100":
                    MathFuncHelper.HullMaxMathFunc( source, ret, 100 );
                    break;
                case "HullMax 1000":
                    MathFuncHelper.HullMaxMathFunc( source, ret, 1000 );
                    break;
                case "HullMax 1%":
                    MathFuncHelper.HullMaxMathFunc( source, ret, onePercentIndex );
                    break;
                case "Linear 100":
                    MathFuncHelper.LinearMathFunc( source, ret, 100 );
                    break;
                case "Linear 1000":
                    MathFuncHelper.LinearMathFunc( source, ret, 1000 );
                    break;
                case "Linear 1%":
                    MathFuncHelper.LinearMathFunc( source, ret, onePercentIndex );
                    break;
                case "Triangle":
                    MathFuncHelper.TriangleMathFunc( source, ret, 100 );
                    break;
                case "Polynomial2":
                    // Fixed parameters passed to Polynomial2MathFunc for this menu entry.
                    const int width = 6;
                    const int maxOutlier = 10;
                    MathFuncHelper.Polynomial2MathFunc( source, ret, width, maxOutlier );
                    break;
                default:
                    throw new ArgumentOutOfRangeException( "type has no valid value" );
            }
            return ret;
        }

        /// <summary>
        /// Captures the mouse for the plotter's subtree so that the button release still reaches
        /// MoveGraphsEnd if the pointer leaves the plotter during a drag.
        /// </summary>
        private void MoveGraphsBegin( object sender, MouseButtonEventArgs mouseButtonEventArgs ) {
            currentMousePosition = mouseButtonEventArgs.GetPosition( plotter );
            Mouse.Capture( plotter, CaptureMode.SubTree );
        }

        /// <summary>
        /// Redraws without fitting, so that a dragged view keeps its new range, and only if the
        /// pointer moved between press and release. Capture is always released.
        /// </summary>
        private void MoveGraphsEnd( object sender, MouseButtonEventArgs mouseButtonEventArgs ) {
            if ( currentMousePosition != mouseButtonEventArgs.GetPosition( plotter ) ) {
                UpdateGraph( false );
            }
            plotter.ReleaseMouseCapture();
        }

        /// <summary>
        /// Calls StopDelayedGraphUpdate and then StartDelayedGraphUpdate on the view model instead
        /// of redrawing directly. OffsetChangedState is true only while these two calls run.
        /// </summary>
        private void OffsetChanged( object sender, RoutedEventArgs e ) {
            OffsetChangedState = true;
            ViewModel.StopDelayedGraphUpdate();
            ViewModel.StartDelayedGraphUpdate();
            OffsetChangedState = false;
        }

        /// <summary>
        /// Shows or hides each channel's curves according to Activated, without rebuilding them.
        /// </summary>
        private void OnActivateGraph( object sender, RoutedEventArgs e ) {
            foreach ( var ds in ViewModel.TraceData ) {
                // Assumes charts still matches TraceData's ChartIndex values from the last
                // UpdateGraph.
                // Bitfield channels own the sixteen lane curves ending at ChartIndex.
                int firstChartIndex = ds.Unit.FirstOrDefault() == "Bitfield" ? ds.ChartIndex - 15 : ds.ChartIndex;
                // Bitfield channels loop over their sixteen slots. Any other channel loops once at
                // its own ChartIndex.
                for ( int c = firstChartIndex; c <= ds.ChartIndex; c++ ) {
                    LineAndMarker<ElementMarkerPointsGraph> s = charts.ElementAt( c );
                    if ( !ds.Activated ) {
                        s.LineGraph.Visibility = Visibility.Hidden;
                    }
                    else {
                        s.LineGraph.Visibility = Visibility.Visible;

                        if ( isDirty ) {
                            plotter.FitToView();
                            isDirty = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised by the view model. It rebuilds every curve and fits the view.
        /// </summary>
        private void OnGraphUpdateRequired( object sender, EventArgs e ) {
            UpdateGraph();
        }

        private void OnTogglePoints( object sender, RoutedEventArgs e ) {
            UpdateGraph();
        }

        /// <summary>
        /// While DataChanged is set, OsziTabView_Loaded does the redraw, so this handler skips it.
        /// </summary>
        private void OnUpdateRenderStairs( object sender, RoutedEventArgs e ) {
            if ( !ViewModel.DataChanged && viewModelLoaded ) UpdateGraph();
        }

        private void OnUpdateBrushSize( object sender, SelectionChangedEventArgs e ) {
            // RemovedItems.Count > 0 skips the first selection of a combo box that had nothing
            // selected before, so initial binding does not trigger a redraw.
            if ( !ViewModel.DataChanged && viewModelLoaded && e.RemovedItems.Count > 0 ) UpdateGraph();
        }

        private void OnUpdateMathFunc( object sender, SelectionChangedEventArgs e ) {
            if ( !ViewModel.DataChanged && viewModelLoaded && e.RemovedItems.Count > 0 ) UpdateGraph();
        }

        private void OnUpdateScaling( object sender, SelectionChangedEventArgs e ) {
            if ( !ViewModel.DataChanged && viewModelLoaded && e.RemovedItems.Count > 0 ) UpdateGraph();
        }

        /// <summary>
        /// Frees the loaded trace files and syncs the legend with its checkbox. It then hands the
        /// plotter to the view model if it has none yet. Only when the data changed does it redraw,
        /// rebuild the RMS labels and reset the flag. The RMS labels come after UpdateGraph because
        /// they read plotter.Visible, which the fit sets.
        /// </summary>
        private void OsziTabView_Loaded( object sender, RoutedEventArgs e ) {
            ViewModel.RemoveLoadedTraceFilesFromMemory();

            if ( ShowLegendCb.IsChecked != null && ShowLegendCb.IsChecked.Value == false ) ShowLegendUnchecked( null, null );

            if ( ViewModel.ChartPlotter == null ) ViewModel.ChartPlotter = plotter;

            if ( ViewModel.DataChanged ) {
                UpdateGraph();
                RMSToggled( null, null );

                ViewModel.ResetDataChanged();
            }
        }

        /// <summary>
        /// Runs on every layout pass but does nothing before the first UpdateGraph or while the tab
        /// is not active. The labels are repositioned before the detail curves are reconsidered.
        /// </summary>
        private void PlotterLayoutUpdated( object sender, EventArgs e ) {
            if ( viewModelLoaded == false || !ViewModel.IsActive ) return;

            UpdateMotionInfoLabels();
            UpdateRMSLabels();
            UpdateDetailGraphViewIfPossible();
        }

        /// <summary>
        /// Keeps one derived channel per channel that has a math function. A channel with a
        /// function has its old children removed and a freshly computed child appended. A channel
        /// without one has its MathFunc normalized to "None", and any derived channel is dropped
        /// whose parent has no function or is gone from TraceData. For [A(Mean), B(None)], this
        /// yields [A, B, MathFunc_A], and the appended child is later visited with MathFunc null,
        /// which turns it into "None".
        /// </summary>
        private void ProcessMathFunc() {
            for ( var i = 0; i < ViewModel.TraceData.Count; i++ ) {
                if ( ViewModel.TraceData[i].MathFunc == "None" || ViewModel.TraceData[i].MathFunc == null ) {
                    ViewModel.TraceData[i].MathFuncDrawn = false;
                    ViewModel.TraceData[i].MathFunc = "None";  //Prevents null from being set to MathFunc
                    for ( int k = 0; k < ViewModel.TraceData.Count; k++ ) {
                        var removedChild = false;
                        // removedChild becomes true when the k-th entry's parent is still one of
                        // the entries in TraceData.
                        for ( int j = 0; j < ViewModel.TraceData.Count; j++ ) {
                            if ( ViewModel.TraceData[k].MathFuncParent == ViewModel.TraceData[j] ) removedChild = true;
                        }
                        if ( ( ViewModel.TraceData[k].MathFuncParent != null && ViewModel.TraceData[k].MathFuncParent.MathFunc == "None" )
                             || ( ViewModel.TraceData[k].MathFuncParent != null && !removedChild ) ) {
                            ViewModel.TraceData.RemoveAt( k );
                            k--;
                        }
                    }
                }
                else {
                    for ( int j = 0; j < ViewModel.TraceData.Count; j++ ) {
                        if ( ViewModel.TraceData[j].MathFuncParent == ViewModel.TraceData[i] ) {
                            ViewModel.TraceData.RemoveAt( j );
                            j--;
                        }
                    }
                    // Copies the parent's metadata via the copy constructor, then swaps its
                    // samples for the computed curve. The derived channel gets a darker shade of
                    // the parent's colour and a cleared MathFunc, so it is never processed as a
                    // parent.
                    var temp = new FullChannelDataSet( ViewModel.TraceData[i] );
                    ViewModel.TraceData[i].MathFuncDrawn = true;
                    temp.RemoveRange( 0, temp.Count );
                    temp.AddRange( GetNewValuesByFunction( ViewModel.TraceData[i], ViewModel.TraceData[i].MathFunc ) );
                    temp.MathFunc = null;
                    temp.TraceName = string.Format( "MathFunc_{0}", ViewModel.TraceData[i].TraceName );
                    temp.ModuleName = ViewModel.TraceData[i].ModuleName;
                    temp.MathFuncParent = ViewModel.TraceData[i];
                    temp.SelectedColor = ColorManager.GetDarkerColor( temp.MathFuncParent.SelectedColor );

                    ViewModel.TraceData.Add( temp );
                }
            }
        }

        /// <summary>
        /// Rebuilds all RMS labels from scratch: one per channel with DisplayRMS, each computed
        /// over the current visible X range. Tag keeps the channel so that UpdateRMSLabels can
        /// recompute the value. The initial X is clamped so that it does not go below 0.
        /// </summary>
        private void RMSToggled( object sender, RoutedEventArgs e ) {
            rmsTextContainers.Clear();
            RemoveChartType( typeof ( RMSTextContainer ) );

            foreach (FullChannelDataSet fullChannelDataSet in ViewModel.TraceData ) {
                if ( fullChannelDataSet.DisplayRMS == false ) continue;

                FullChannelDataSet channel = fullChannelDataSet;
                float rootMeanSquare = channel.CalculateRootMeanSquare( plotter.Visible.Left, plotter.Visible.Right );

                var textBlock = new TextBlock {
                    Text = RMSDisplayName + rootMeanSquare,
                    Padding = new Thickness( 2, 2, 2, 2 ),
                    TextAlignment = TextAlignment.Left,
                    Foreground = new SolidColorBrush( channel.SelectedColor ),
                    Background = new SolidColorBrush( Colors.White )
                };

                var container = new RMSTextContainer {
                    Content = textBlock,
                    Position = new Point( plotter.Visible.Left < 0 ? 0 : plotter.Visible.Left, plotter.Visible.Bottom )
                };

                container.Tag = fullChannelDataSet;

                RMSTextContainer newContainer = container;
                rmsTextContainers.Add( newContainer );
                plotter.Children.Add( newContainer );
            }
        }

        /// <summary>
        /// Removes every plotter child whose runtime type equals one of the given types exactly, so
        /// subclasses stay. Line graphs have their DataSource detached first. The i-- keeps the
        /// next child from being skipped after a removal, and break moves on to the next child. A
        /// full garbage collection is forced after every call.
        /// </summary>
        private void RemoveChartType( params Type[] elementType ) {
            for ( int i = 0; i < plotter.Children.Count; i++ )
                foreach ( Type type in elementType ) {
                    if ( plotter.Children[i].GetType() != type ) continue;
                    if ( plotter.Children[i].GetType() == typeof ( Microsoft.Research.DynamicDataDisplay.LineGraph ) ) {
                        var lg = plotter.Children[i] as Microsoft.Research.DynamicDataDisplay.LineGraph;
                        if ( lg != null ) lg.DataSource = null;
                    }
                    plotter.Children.RemoveAt( i );
                    i--;
                    break;
                }
            GC.Collect();
        }

        /// <summary>
        /// Adds a new Legend on each check. The unchecked handler removes all Legend children
        /// again.
        /// </summary>
        private void ShowLegendChecked( object sender, RoutedEventArgs e ) {
            plotter.Children.Add( new Legend() );
        }

        private void ShowLegendUnchecked( object sender, RoutedEventArgs e ) {
            RemoveChartType( typeof ( Legend ) );
        }

        /// <summary>
        /// Switching real-time dependency changes the X values in UpdateGraph, which shifts each
        /// channel by its start time relative to the earliest start in its trace.
        /// </summary>
        private void TimeDependencyChecked( object sender, RoutedEventArgs e ) {
            ViewModel.IsRealTimeDependencyActive = true;
            UpdateGraph();
        }

        private void TimeDependencyUnchecked( object sender, RoutedEventArgs e ) {
            ViewModel.IsRealTimeDependencyActive = false;
            UpdateGraph();
        }

        private void UnitChanged( object sender, SelectionChangedEventArgs e ) {
            UpdateGraph();
        }

        /// <summary>
        /// Refreshes each channel's visible index range and its visible min and max, which are
        /// multiplied by UnitScalingFactor. It then switches the marker curve by visible sample
        /// count. A channel that already has markers keeps them while fewer than 1000 samples are
        /// visible, and otherwise loses them and schedules a delayed redraw. A channel with
        /// RenderPoints and no markers is rebuilt with markers once fewer than 1000 samples are
        /// visible.
        /// </summary>
        private void UpdateDetailGraphViewIfPossible() {
            bool clearMemory = false;
            foreach ( FullChannelDataSet channelData in ViewModel.TraceData ) {
                channelData.MinVisibleIndex = channelData.GetMinIndex( plotter.Visible.Left );
                channelData.MaxVisibleIndex = channelData.GetMaxIndex( plotter.Visible.Right );

                channelData.MaxValuePerGraph = channelData.GetMaximumVisibleValue( plotter.Visible.Left, plotter.Visible.Right ) * channelData.UnitScalingFactor + "";
                channelData.MinValuePerGraph = channelData.GetMinimumVisibleValue( plotter.Visible.Left, plotter.Visible.Right ) * channelData.UnitScalingFactor + "";

                bool beneathLimit = ( ( channelData.MaxVisibleIndex - channelData.MinVisibleIndex ) < 1000 );

                var switched = false;
                // UpdateGraph always clears MarkerGraph.DataSource, so a non-null source means
                // this method already rebuilt the channel with markers. That keeps later layout
                // passes from rebuilding it again.
                if ( channelData.ChartIndex >= 0 && charts[channelData.ChartIndex].MarkerGraph.DataSource != null ) {
                    switched = true;
                    if ( !beneathLimit ) {
                        charts[channelData.ChartIndex].MarkerGraph.DataSource = null;
                        switched = false;
                        clearMemory = true;
                    }
                }

                if ( channelData.RenderPoints && !switched && beneathLimit ) {
                    // Reuses the X and Y parts of the current curve rather than recomputing them
                    // from the samples, so offsets, scaling and stairs already applied are kept.
                    IEnumerable<IPointDataSource> dataParts = ( ( CompositeDataSource )charts[channelData.ChartIndex].LineGraph.DataSource ).DataParts;
                    var cds = new CompositeDataSource();

                    foreach ( IPointDataSource ds in dataParts ) {
                        var des = ds as EnumerableDataSource<double>;
                        if ( des == null )
                            continue;
                        var desEnumerable = des.Data as double[];
                        if ( desEnumerable != null ) {
                            var values = desEnumerable.ToList();
                            // Widens a small visible range to about 1000 samples, centered on the
                            // view. For example, indices 400 to 600 give a range of 200 and a pad
                            // of (1000 - 200) / 2 = 400, so the left edge becomes 0 and the right
                            // edge becomes 600 + 400 = 1000, each clamped to the data.
                            int curVisibleArea = channelData.GetMaxIndex( plotter.Visible.Right ) - channelData.GetMinIndex( plotter.Visible.Left );
                            int visibleBorderLeft = 0;
                            int visibleBorderRight = channelData.Count;
                            if ( curVisibleArea < 1000 ) {
                                visibleBorderLeft = channelData.GetMinIndex( plotter.Visible.Left ) - ( 1000 - curVisibleArea ) / 2;
                                if ( visibleBorderLeft < 0 )
                                    visibleBorderLeft = 0;
                                visibleBorderRight = channelData.GetMinIndex( plotter.Visible.Right ) + ( 1000 - curVisibleArea ) / 2;
                                if ( visibleBorderRight > values.Count )
                                    visibleBorderRight = values.Count - 1;
                            }
                            // Trims the right end first so the left removal count stays valid
                            // against the original indices.
                            // Stairs data holds two points per sample after the first, so sample
                            // indices are mapped to point indices.
                            if ( channelData.RenderStairs ) {
                                visibleBorderLeft *= 2;
                                visibleBorderRight = Math.Min( visibleBorderRight * 2, values.Count );
                            }
                            values.RemoveRange( visibleBorderRight, values.Count - visibleBorderRight );
                            values.RemoveRange( 0, visibleBorderLeft );
                            desEnumerable = values.ToArray();
                        }

                        // The part type is told apart by its runtime type name. The X part gets an
                        // identity mapping and the tooltip mapping; the Y part is wrapped without
                        // a mapping. Parts whose data is not a double array are passed on
                        // untrimmed.
                        if ( ds.GetType().Name.Contains( "EnumerableXDataSource" ) ) {
                            EnumerableDataSource<double> xDataSource = desEnumerable.AsXDataSource();
                            xDataSource.SetXMapping( X => X );
                            xDataSource.AddMapping( ShapeElementPointMarker.ToolTipTextProperty, Y => string.Format( "y = {0}", Y ) );
                            cds.AddDataPart( xDataSource );
                        }
                        if ( ds.GetType().Name.Contains( "EnumerableYDataSource" ) ) {
                            cds.AddDataPart( desEnumerable.AsYDataSource() );
                        }
                    }

                    // The rebuilt curve replaces the old one at the same position, so other
                    // channels' ChartIndex values stay correct. The old line and markers are
                    // removed from the plotter children.
                    LineAndMarker<ElementMarkerPointsGraph> oldChart = charts[channelData.ChartIndex];
                    plotter.Children.Remove( oldChart.LineGraph );
                    plotter.Children.Remove( oldChart.MarkerGraph );
                    charts.RemoveAt( channelData.ChartIndex );

                    var brush = new SolidColorBrush( channelData.SelectedColor );

                    LineAndMarker<ElementMarkerPointsGraph> line = plotter.AddLineGraph( cds, new Pen( brush, channelData.LineStrength ),
                        new CircleElementPointMarker {
                            Size = 10,
                            Brush = ColorManager.GetDarkerColor( brush ),
                            Fill = ColorManager.GetLighterColor( brush )
                        },
                        new PenDescription( channelData.ChannelHeader.channelName + " [" + channelData.ChannelHeader.unit + "]" ) );

                    // The rebuilt curve gets its own OsziTabViewFilter and keeps the channel's
                    // hidden state, since it replaces one built by UpdateGraph.
                    line.LineGraph.Filters.Add( new OsziTabViewFilter() );
                    if ( !channelData.Activated ) line.LineGraph.Visibility = Visibility.Hidden;
                    charts.Insert( channelData.ChartIndex, line );
                }
            }

            // Dropping marker sources leaves curves that do not match a fresh UpdateGraph, so a
            // delayed full redraw is requested.
            if ( clearMemory ) {
                ViewModel.StartDelayedGraphUpdate();
            }
        }

        /// <summary>
        /// Rebuilds every curve from ViewModel.TraceData. Automatic fitting is switched off first
        /// so that the plotter does not refit while curves are being added. When fitToView is false
        /// it stays off, so a dragged range is kept. charts is cleared together with the plotter's
        /// line, marker and filter children, so ChartIndex values assigned below start again at 0.
        /// </summary>
        private void UpdateGraph( bool fitToView = true ) {
            plotter.Viewport.AutoFitToView = false;

            charts.Clear();
            RemoveChartType( typeof ( ElementMarkerPointsGraph ),
                typeof ( Microsoft.Research.DynamicDataDisplay.LineGraph ), typeof ( PointsFilterBase ) );

            double? maxValue = 0;
            double? minValue = 0;
            double? maxValueWithoutOffset = 0;
            double? minValueWithoutOffset = 0;
            double? height = 0;
            double? maxHeight = 0;
            // Must run before the curve loop, because it adds and removes the derived channels
            // that the loop draws.
            ProcessMathFunc();

            // Earliest StartTime per TraceName, used as the zero point when real-time dependency
            // shifts channels along X.
            Dictionary<string, long> startTimes = new Dictionary<string, long>();
            if ( ViewModel.TraceData.Any() ) {
                foreach ( var l in ViewModel.TraceData.GroupBy( x => x.TraceName ) ) {
                    var st = l.Min( x => x.StartTime );
                    startTimes.Add( l.Key, st );
                }
            }

            //Iterate Linegraph
            foreach ( FullChannelDataSet channelData in ViewModel.TraceData ) {
                maxValueWithoutOffset = null;
                minValueWithoutOffset = null;
                double? sumOfValues = 0;
                // Each channel needs at least one value, because the min and max stay null
                // otherwise and the .Value reads below would throw.
                foreach ( double value in channelData ) {
                    if ( maxValueWithoutOffset == null || value > maxValueWithoutOffset )
                        maxValueWithoutOffset = value;
                    if ( minValueWithoutOffset == null || value < minValueWithoutOffset )
                        minValueWithoutOffset = value;
                    if ( AutoScaleMoveState ) sumOfValues += value;
                }

                channelData.MinValuePerGraph = minValueWithoutOffset.Value.ToString( "G8" );
                channelData.MaxValuePerGraph = maxValueWithoutOffset.Value.ToString( "G8" );

                height = ( maxValueWithoutOffset - minValueWithoutOffset );
                // With AutoScaleMoveState off the sum stays 0, so the mean is 0 and the
                // subtraction later has no effect.
                double? avgOfValues = ( sumOfValues / channelData.Count );

                if ( maxValueWithoutOffset.Value >= maxValue.Value )
                    maxValue = maxValueWithoutOffset.Value;

                // maxHeight only covers channels already handled in this pass. With heights 8 then
                // 2, the second channel gets factor round(8 / 2, 2) = 4; with heights 2 then 8,
                // both get 1.
                if ( height > maxHeight )
                    maxHeight = height;

                if ( minValueWithoutOffset.Value <= minValue.Value )
                    minValue = minValueWithoutOffset.Value;

                double? factor = AutoScaleState ? Math.Round( maxHeight.Value / height.Value, 2 ) : 1;

                // Derived channels are appended after their parents by ProcessMathFunc. They
                // therefore reuse the parent's factors, which are already set in this pass, by
                // parsing them back from strings. A failed parse gives 0.
                if ( channelData.MathFuncParent == null ) {
                    channelData.AutoScaleFactor = factor.Value.ToString( "G8" );
                    channelData.MoveFactor = avgOfValues.Value.ToString( "G8" );
                }
                else {
                    double temp;
                    double moveTemp;
                    double.TryParse( channelData.MathFuncParent.AutoScaleFactor, out temp );
                    factor = temp;
                    double.TryParse( channelData.MathFuncParent.MoveFactor, out moveTemp );
                    avgOfValues = moveTemp;
                    channelData.AutoScaleFactor = factor.Value.ToString( "G8" );
                    channelData.MoveFactor = avgOfValues.Value.ToString( "G8" );
                }

                var brush = new SolidColorBrush( channelData.SelectedColor );

                // A bitfield channel is drawn as sixteen curves, one per bit, with x = j *
                // scaleFactor * 1000 and no offsets or scaling. A bit lies on its lane: y = mask
                // when clear and mask + 0.9 when set. For the value 5 (binary 101), lane 0 gives
                // 0.9, lane 1 gives 1 and lane 2 gives 2.9. Only lane 0 gets a legend description.
                if ( channelData.Unit.FirstOrDefault() == "Bitfield" ) {
                    //BitfieldRendering
                    var xList = new double[channelData.ChannelHeader.noOfValues];
                    for ( int j = 0; j < channelData.ChannelHeader.noOfValues; j++ ) {
                        xList[j] = j * channelData.scaleFactor * 1000;
                    }

                    //Bitfield Rendering
                    for ( byte mask = 0; mask < 16; mask++ ) {
                        var yList = new double[channelData.ChannelHeader.noOfValues];
                        for ( int j = 0; j < channelData.ChannelHeader.noOfValues; j++ ) {
                            byte value = Convert.ToByte( ( ( int )channelData[j] >> mask ) & 1 );
                            if ( value == 0 ) {
                                yList[j] = value + mask;
                            }
                            else {
                                yList[j] = value + mask - 0.1;
                            }
                        }

                        EnumerableDataSource<double> xd = xList.AsXDataSource();
                        xd.SetXMapping( X => X );
                        EnumerableDataSource<double> yd = yList.AsYDataSource();
                        yd.SetYMapping( y => y );
                        yd.AddMapping( ShapeElementPointMarker.ToolTipTextProperty, Y => string.Format( "y = {0}", Y ) );

                        CompositeDataSource bitfieldFigure = xd.Join( yd );

                        LineAndMarker<ElementMarkerPointsGraph> line = plotter.AddLineGraph( bitfieldFigure, new Pen( brush, channelData.LineStrength ),
                            new CircleElementPointMarker {
                                Size = 10,
                                Brush = ColorManager.GetDarkerColor( brush ),
                                Fill = ColorManager.GetLighterColor( brush )
                            },
                            mask == 0 ? new PenDescription( channelData.ChannelHeader.channelName + " [" + channelData.SelectedUnit + "]" ) : new PenDescription() );

                        // Markers start switched off. UpdateDetailGraphViewIfPossible decides
                        // later whether to show them.
                        line.MarkerGraph.DataSource = null;
                        if ( !channelData.Activated ) line.LineGraph.Visibility = Visibility.Hidden;

                        // Assigned before each Add, so after the sixteen lanes ChartIndex points
                        // at the last one.
                        channelData.ChartIndex = charts.Count;
                        charts.Add( line );
                    }
                }
                else {
                    double[] xList;
                    double[] yList;

                    if ( !channelData.RenderStairs ) {
                        xList = new double[channelData.ChannelHeader.noOfValues];
                        yList = new double[channelData.ChannelHeader.noOfValues];
                    }
                    else {
                        // Stairs need two points per sample after the first: n samples give 2n - 1
                        // points, so [1, 3] becomes (x0, 1), (x1, 1), (x1, 3).
                        xList = new double[( 2 * channelData.ChannelHeader.noOfValues ) - 1];
                        yList = new double[( 2 * channelData.ChannelHeader.noOfValues ) - 1];
                    }

                    // One turn is 360° and a minute is 60 s, so 1 °/s = 60 / 360 = 1/6 U/min.
                    if ( ( channelData.Unit.FirstOrDefault().Equals( "°/s" ) ) && channelData.SelectedUnit.Equals( "U/min" ) ) {
                        channelData.UnitScalingFactor = 1d / 6d;
                    }
                    else {
                        channelData.UnitScalingFactor = 1;
                    }

                    var includeTimestamp = ViewModel.IsRealTimeDependencyActive;
                    int counter = 0;
                    for ( int j = 0; j < channelData.ChannelHeader.noOfValues; j++ ) {
                        // A channel without a TraceName gets a start of 0, so its shift is its own
                        // StartTime / 1000.
                        long startTimestamp = channelData.TraceName != null ? startTimes[channelData.TraceName] : 0;
                        long currTimestamp = channelData.StartTime - startTimestamp;
                        // y = (sample - mean) * factor * unit factor + OffsetY. For example,
                        // sample 12, mean 10, factor 2, unit factor 1 and OffsetY 5 give 9. The
                        // branch below uses the channel's Scaling in place of factor.
                        if ( AutoScaleState ) {
                            xList[counter] = j * channelData.scaleFactor * 1000 + channelData.OffsetX + ( includeTimestamp ? ( currTimestamp / 1000.0 ) : 0 );
                            // Stairs step: the previous value is written at the new x first, then
                            // the current sample at the same x in the following slot, giving a
                            // vertical edge at each sample time.
                            if ( j > 0 && channelData.RenderStairs ) {
                                yList[counter++] = ( channelData[j - 1] - avgOfValues.Value ) * factor.Value * channelData.UnitScalingFactor +
                                                   channelData.OffsetY;
                                xList[counter] = j * channelData.scaleFactor * 1000 + channelData.OffsetX + ( includeTimestamp ? ( currTimestamp / 1000.0 ) : 0 );
                                yList[counter++] = ( channelData[j] - avgOfValues.Value ) * factor.Value * channelData.UnitScalingFactor + channelData.OffsetY;
                            }
                            else {
                                yList[counter++] = ( channelData[j] - avgOfValues.Value ) * factor.Value * channelData.UnitScalingFactor + channelData.OffsetY;
                            }
                        }
                        else {
                            xList[counter] = j * channelData.scaleFactor * 1000 + channelData.OffsetX + ( includeTimestamp ? ( currTimestamp / 1000.0 ) : 0 );
                            if ( j > 0 && channelData.RenderStairs ) {
                                yList[counter++] = ( channelData[j - 1] - avgOfValues.Value ) * channelData.Scaling * channelData.UnitScalingFactor + channelData.OffsetY;
                                xList[counter] = j * channelData.scaleFactor * 1000 + channelData.OffsetX + ( includeTimestamp ? ( currTimestamp / 1000.0 ) : 0 );
                                yList[counter++] = ( channelData[j] - avgOfValues.Value ) * channelData.Scaling * channelData.UnitScalingFactor + channelData.OffsetY;
                            }
                            else {
                                yList[counter++] = ( channelData[j] - avgOfValues.Value ) * channelData.Scaling * channelData.UnitScalingFactor + channelData.OffsetY;
                            }
                        }
                    }

                    EnumerableDataSource<double> xd = xList.AsXDataSource();
                    xd.SetXMapping( X => X );
                    EnumerableDataSource<double> yd = yList.AsYDataSource();
                    yd.SetYMapping( y => y );
                    // Unlike the bitfield lanes, the tooltip mapping goes on the X source here.
                    xd.AddMapping( ShapeElementPointMarker.ToolTipTextProperty, Y => string.Format( "y = {0}", Y ) );

                    CompositeDataSource graphChartWithSource = xd.Join( yd );

                    LineAndMarker<ElementMarkerPointsGraph> bitfieldLine = plotter.AddLineGraph( graphChartWithSource, new Pen( brush, channelData.LineStrength ),
                        new CircleElementPointMarker {
                            Size = 10,
                            Brush = ColorManager.GetDarkerColor( brush ),
                            Fill = ColorManager.GetLighterColor( brush )
                        },
                        new PenDescription( channelData.ChannelHeader.channelName + " [" + channelData.SelectedUnit + "]" ) );

                    // Markers start switched off here as well, so after every redraw the detail
                    // view sees no marker source and can decide again.
                    bitfieldLine.MarkerGraph.DataSource = null;

                    channelData.ChartIndex = charts.Count;
                    // The curve's default filters are removed. The shared filter is added after
                    // the loop.
                    bitfieldLine.LineGraph.Filters.Clear();
                    bitfieldLine.LineGraph.FilteringEnabled = true;
                    if ( !channelData.Activated ) bitfieldLine.LineGraph.Visibility = Visibility.Hidden;
                    charts.Add( bitfieldLine );
                }
            }

            // One filter instance is added to every curve of this pass, bitfield lanes included.
            var bilf = new OsziTabViewFilter();

            // The fit comes after all curves are added, so that it covers all of them.
            if ( fitToView ) {
                plotter.FitToView();
                plotter.Viewport.AutoFitToView = true;
            }

            foreach ( LineAndMarker<ElementMarkerPointsGraph> chart in charts ) {
                chart.LineGraph.Filters.Add( bilf );
            }

            // viewModelLoaded becomes true only here, which enables the layout handler and the
            // selection handlers from now on.
            ViewModel.ChartPlotter = plotter;
            viewModelLoaded = true;
        }

        /// <summary>
        /// Keeps each point-name label's X. Its Y is set to the visible rectangle's Top plus half
        /// the label content's height converted to data units, so the label stays at the same
        /// screen height while zooming.
        /// </summary>
        private void UpdateMotionInfoLabels() {
            foreach ( PointNameContainer motionNameContainer in plotter.Children.OfType<PointNameContainer>().ToList() ) {
                double y = plotter.Visible.Top + CalculateYCoordinate( motionNameContainer.Content, 0 );
                motionNameContainer.Position = new Point( motionNameContainer.Position.X, y );
            }
        }

        /// <summary>
        /// Stacks the RMS labels from the visible bottom-left corner. Each one is inset by half its
        /// size plus 5 px and moved by one text height per earlier label. Its value is recomputed
        /// over the current visible X range.
        /// </summary>
        private void UpdateRMSLabels() {
            var i = 0;
            foreach ( RMSTextContainer rmsTextContainer in rmsTextContainers ) {
                TextBlock textBlock = rmsTextContainer.Content;
                var item = ( FullChannelDataSet )rmsTextContainer.Tag;

                double x = plotter.Visible.Left + CalculateXCoordinate( textBlock, 5 );
                double y = plotter.Visible.Bottom - CalculateYCoordinate( textBlock, ( i * textBlock.ActualHeight ) + 5 );
                rmsTextContainer.Position = new Point( x, y );

                textBlock.Text = RMSDisplayName + item.CalculateRootMeanSquare( plotter.Visible.Left, plotter.Visible.Right );

                i++;
            }
        }

        /// <summary>
        /// Adds a CursorCoordinateGraph on each check. The unchecked handler removes every child of
        /// exactly that type.
        /// </summary>
        private void ValueLinesCbChecked( object sender, RoutedEventArgs e ) {
            plotter.Children.Add( new CursorCoordinateGraph() );
        }

        private void ValuesLineCbUnchecked( object sender, RoutedEventArgs e ) {
            RemoveChartType( typeof ( CursorCoordinateGraph ) );
        }

        #endregion
    }
}
