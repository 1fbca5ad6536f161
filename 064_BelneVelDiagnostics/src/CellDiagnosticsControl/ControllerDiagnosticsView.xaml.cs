/*
 * Shows live charts of diagnostic variables for the controller view model that it takes from the
 * DataContext on load. Each variable, across all modules, whose SelectedColor is not Transparent
 * gets its own line graph, and relationList pairs that variable with the data source feeding its
 * line. A one-second timer copies new history points from each variable into its source. Any
 * colour change or clear rebuilds all pairs from scratch, so the new, empty sources are refilled
 * from full history on the next tick.
 */
namespace BelneVel.Diagnostics.CellDiagnosticsControl
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Threading;
    using BelneVel.Diagnostics.etc;
    using Microsoft.Research.DynamicDataDisplay;
    using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
    using Microsoft.Research.DynamicDataDisplay.DataSources;
    using Microsoft.Research.DynamicDataDisplay.PointMarkers;

    public partial class ControllerDiagnosticsView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set on every Loaded event. Its DataSources are walked to build graphs and to clear
        /// colours.
        /// </summary>
        ControllerDiagnosticsViewModel controller;

        /// <summary>
        /// One entry per plotted variable; UpdateGraph walks only this list, so a variable missing
        /// here gets no new points.
        /// </summary>
        private List<VariableGraphRelation> relationList = new List<VariableGraphRelation>();

        private DispatcherTimer updateGraphTimer;

        /// <summary>
        /// Created once and kept across Loaded events, so reloading does not add a second cursor to
        /// the plotter.
        /// </summary>
        private CursorCoordinateGraph cursor;

        public ControllerDiagnosticsView()
        {
            this.InitializeComponent();

            this.Loaded += Window1_Loaded;
            this.Unloaded += Window1_Unloaded;
        }

        private void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading fails with an exception rather than showing an empty chart when the
            // DataContext is another type.
            this.controller = this.DataContext as ControllerDiagnosticsViewModel;

            if (this.controller == null)
            {
                throw new ArgumentException("Wrong DataContext. Expected: ControllerDiagnosticsViewModel");
            }

            // The graphs are refreshed once a second. The timer is created once, started on every
            // Loaded event and stopped on Unloaded.
            if (this.updateGraphTimer == null)
            {
                this.updateGraphTimer = new DispatcherTimer();
                this.updateGraphTimer.Interval = new TimeSpan(0, 0, 1);
                this.updateGraphTimer.Tick += OnUpdateGraphTimerTick;
            }

            this.updateGraphTimer.Start();

            if (this.cursor == null)
            {
                this.cursor = new CursorCoordinateGraph();
                this.cursor.YTextMapping = (y) => string.Format("{0:N2}", y);
                this.cursor.XTextMapping = CrossXTextMapping;
                this.plotter.Children.Add(this.cursor);
            }
            this.plotter.IsEnabled = true;

            // Graphs are rebuilt on each load, because colours may have changed while the control
            // was unloaded.
            this.Plottdata();

            this.ShowPlottControl();
        }

        /// <summary>
        /// Only the timer is stopped here; graphs and the relation list stay in place until the
        /// next Loaded event rebuilds them.
        /// </summary>
        private void Window1_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.updateGraphTimer != null)
            {
                this.updateGraphTimer.Stop();
            }
        }

        private void Plottdata()
        {
            // Only line and marker graphs are removed, so the cursor added on load stays on the
            // plotter.
            this.plotter.Children.RemoveChartType(typeof(MarkerPointsGraph), typeof(ElementMarkerPointsGraph), typeof(LineGraph));
            this.relationList.Clear();


            if (this.controller != null)
            {
                foreach (ModuleDiagnosticsViewModel module in this.controller.DataSources)
                {
                    foreach (VariableDiagnosticsViewModel variable in module.Variables)
                    {
                        if (variable.SelectedColor != Colors.Transparent)
                        {
                            // Each new source starts empty; on the next tick UpdateGraph sees a
                            // count of 0 and appends the variable's whole history.
                            ObservableDataSource<GraphValue> graph = new ObservableDataSource<GraphValue>();
                            SolidColorBrush brush = new SolidColorBrush(variable.SelectedColor);

                            this.relationList.Add(new VariableGraphRelation(variable, graph));

                            this.plotter.AddLineGraph(graph, new Pen(brush, 2), new CircleElementPointMarker { Size = 8.0, Brush = brush, Fill = Brushes.Orange }, new PenDescription(variable.DisplayName));

                            // X values are plotted through the date axis, so GraphValue.Time must
                            // be a real DateTime and not a raw number.
                            graph.SetXMapping(x => this.dateAxis.ConvertToDouble(x.Time));
                            graph.SetYMapping(y => y.Value);
                        }
                    }
                }
            }
        }

        private void UpdateGraph()
        {
            foreach (VariableGraphRelation relation in this.relationList)
            {
                // The number of points already in the source decides which history points are
                // appended. With an empty source every point passes, because count starts at 1.
                int valuecount = relation.Graph.Collection.Count;
                int count = 0;

                if (relation.VariableViewModel.History != null)
                {
                    foreach (DataPoint pointer in relation.VariableViewModel.History.Data)
                    {
                        count++;

                        if (count >= valuecount)
                        {
                            // The history X value is scaled into DateTime ticks; values outside
                            // the DateTime range become 0, which is DateTime.MinValue.
                            DateTime time = new DateTime(this.ValidateTickValue(pointer.X * 10000000));
                            // Points are queued through the Dispatcher rather than added directly,
                            // so the collection count read on a later tick may not yet include
                            // them.
                            relation.Graph.AppendAsync(this.Dispatcher, new GraphValue(pointer.Y, time));
                        }
                    }
                }
            }
        }

        private void OnUpdateGraphTimerTick(object sender, EventArgs eventArgs)
        {
            this.UpdateGraph();
        }

        private void ShowPlottControl()
        {
            this.moduleTab.SelectedItem = this.chartTab;
        }

        private void ClearPlotterClick(object sender, RoutedEventArgs e)
        {
            // Making every colour Transparent means the rebuild below creates no graphs and leaves
            // relationList empty.
            foreach (ModuleDiagnosticsViewModel module in this.controller.DataSources)
            {
                foreach (VariableDiagnosticsViewModel variable in module.Variables)
                {
                    variable.SelectedColor = Colors.Transparent;
                }
            }

            this.Plottdata();
        }

        private string CrossXTextMapping(double x)
        {
            // Uses its own scale factor, and an out-of-range result gives an empty label instead
            // of a MinValue date.
            long tick = this.ValidateTickValue(x * 10000000000);
            if (tick != 0)
            {
                return new DateTime(tick).ToString();
            }

            return string.Empty;
        }

        private long ValidateTickValue(double x)
        {
            // Both bounds are strict and NaN fails both tests, so NaN, zero and the exact MaxValue
            // tick count all map to 0.
            if (x > DateTime.MinValue.Ticks && x < DateTime.MaxValue.Ticks)
            {
                return (long)x;
            }

            return 0;
        }

        private void SaveLogButtonClick(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = ".log";
            saveFileDialog.Filter = "Logs (*.log)|*.log";
            bool? result = saveFileDialog.ShowDialog();

            if (result.HasValue && result.Value)
            {
                // The log comes from the button's own DataContext, not from the controller field.
                RemoteControllerViewModel controller = (RemoteControllerViewModel)((Button)sender).DataContext;

                // Flushing first makes sure that buffered log entries are written to the file
                // before it is copied; an existing target file is overwritten.
                controller.UpdateTask.LogFile.Flush();
                System.IO.File.Copy(controller.LogFilename, saveFileDialog.FileName, true);
            }
        }

        private void ResetMinMaxClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = e.Source as FrameworkElement;

            if (fe == null)
            {
                return;
            }

            // The clicked element's DataContext is the variable row, so only that variable's
            // min/max is reset.
            VariableDiagnosticsViewModel var = fe.DataContext as VariableDiagnosticsViewModel;

            if (var == null)
            {
                return;
            }

            var.ResetMinMax();
        }

        private void ResizeColumnWidth(ListView lw)
        {
            if (lw != null)
            {
                GridView gv = lw.View as GridView;
                if (gv != null)
                {
                    foreach (GridViewColumn c in gv.Columns)
                    {
                        // Setting the actual width and then NaN makes each column auto-size again
                        // to its current content; assigning NaN alone changes nothing when the
                        // width is already NaN.
                        c.Width = c.ActualWidth;
                        c.Width = double.NaN;
                    }
                }
            }
        }

        private void ListViewTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView != null)
            {
                this.ResizeColumnWidth(listView);
            }
        }

        private void ListViewSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView != null)
            {
                this.ResizeColumnWidth(listView);
            }
        }

        private void ColorPickerSelectedColorChanged(object sender, RoutedEventArgs e)
        {
            this.ShowPlottControl();
            // A colour change can add or remove a plotted variable, so all graphs are rebuilt.
            this.Plottdata();
        }
    }
}
