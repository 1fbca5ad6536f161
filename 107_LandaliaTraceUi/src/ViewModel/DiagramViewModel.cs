/*
 * Turns values recorded from a robot into a live OxyPlot line diagram and keeps a 3D view in step
 * with it, driven by messages from an IMessenger. ValuesRecorded messages only fill a RecordStore.
 * A one-second diagram timer, started by StartRecording or ContinueRecording, appends new records
 * to the series and slides the time axis. It then sends the records to the 3D view, either all of
 * them or only those inside the visible time window. A second one-second timer, active only while
 * 3D sync is on and no recording runs, resends the window whenever the user pans or zooms the time
 * axis. Configuration messages rebuild axes and series, and the axes of each robot are kept in a
 * dictionary so reselecting a robot restores its view.
 */
using Landalia.Trace.Core;
using Landalia.Trace.Core.Message;
using Landalia.Trace.Core.Model;
using Landalia.Trace.Ui.Converters;
using Landalia.Trace.Ui.PlotViewEx;
using Landalia.Trace.Ui.Properties;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using Timer = System.Windows.Forms.Timer;

namespace Landalia.Trace.Ui.ViewModel
{
    /// <summary>
    /// Setting IsActive in the constructor makes ObservableRecipient register every IRecipient
    /// interface listed here with the messenger, so each Receive overload below is called for its
    /// message type.
    /// </summary>
    public class DiagramViewModel : ObservableRecipient,
        IRecipient<StartRecording>,
        IRecipient<StopRecording>,
        IRecipient<ContinueRecording>,
        IRecipient<ResetRecording>,
        IRecipient<ValuesRecorded>,
        IRecipient<DiagramVisualizationChanged>,
        IRecipient<TimeWindowSynchronisationChanged>,
        IRecipient<ValueChangedMessage<string>>,
        IDisposable
    {
        /// <summary>
        /// The keys are written to each series' YAxisKey to bind it to the right-hand or left-hand
        /// axis, while the axes also carry a YAxisKind Tag, which is what GetAxis searches for.
        /// </summary>
        private static readonly string SecondaryAxisKey = "Secondary";
        private static readonly string PrimaryAxisKey = "Primary";

        /// <summary>
        /// Only ever replaced through the PlotModel setter, so the selection handler follows the
        /// current model.
        /// </summary>
        private PlotModelEx plotModel = new PlotModelEx();

        /// <summary>
        /// Replaced with a fresh instance by ResetRecording, which drops the records of every robot
        /// at once.
        /// </summary>
        private RecordStore recordStore = new RecordStore();

        private bool disposedValue;

        /* Diagram recording and synchronization timers*/
        private readonly Timer diagramTimer;
        /// <summary>
        /// Both timers are Windows Forms timers, so their Tick handlers run on the UI thread that
        /// created them and may touch the plot model directly.
        /// </summary>
        private readonly int diagramTimerInterval = 1000;
        private readonly Timer syncTimer;
        private readonly int syncTimerInterval = 1000;

        /* The id of the robot that is currently being recorded */
        private Guid? selectedRobotId=null;

        /* Vertical layout of the Y axes */
        private bool areYAxesCentered = true;

        /* Diagram settings */
        private readonly double timeWindowLength = 10;
        /// <summary>
        /// Tolerance in seconds, used both to decide whether the visible time window has moved and
        /// to widen the filter bounds in Reset3D.
        /// </summary>
        private readonly double equalityThreshold = 0.0001;
        /// <summary>
        /// The setter detaches SelectedPointsChanged from the old model before swapping and
        /// attaches it to the new one. Without the detach, a discarded model could still send
        /// RotateRobot messages when its points are selected.
        /// </summary>
        public PlotModelEx PlotModel
        {
            get => plotModel;
            set
            {
                // If we had previously attached the handler
                // , unattach it
                plotModel.SelectedPointsChanged -= SelectedPointsChanged;
                // Perform operation on new plot
                _ = SetProperty(ref plotModel, value);
                // Attach it to our new property
                plotModel.SelectedPointsChanged += SelectedPointsChanged;

            }
        }

        public IRelayCommand ZoomAllCommand { get; }

        public IRelayCommand AlignYAxesCommand { get; }

        public IRelayCommand ResetCommand { get; }

        /// <summary>
        /// Set by CenterYAxes and cleared by pan or zoom messages. While true, every UpdateDiagram
        /// call recenters both Y axes on zero. The setter raises PropertyChanged even when the
        /// value does not change.
        /// </summary>
        public bool AreYAxesCentered
        {
            get => areYAxesCentered;
            set
            {
                areYAxesCentered = value;
                OnPropertyChanged(nameof(AreYAxesCentered));
            }
        }

        /// <summary>
        /// Mirrors the last TimeWindowSynchronisationChanged message. It decides whether the 3D
        /// view gets only the visible time window or all filtered records.
        /// </summary>
        private bool is3DSyncEnabled = false;

        // Flag for robot programm running state
        private bool isSimulationRunning = false;

        // Store axes here for each robot
        private readonly Dictionary<Guid, List<Axis>> robotAxisData = new Dictionary<Guid, List<Axis>>();

        // store time window as left and right bounds of xAxis to synchronize only when new data is available
        private (double X1, double X2)? lastSynchronizedTimeWindow = null;

        // Margins 
        private readonly double dialogMargin = 0.05;

        /// <summary>
        /// Uses a private WeakReferenceMessenger, so this instance hears only messages sent through
        /// that same messenger.
        /// </summary>
        public DiagramViewModel(): this(new WeakReferenceMessenger())
        {
        }

        /// <summary>
        /// Both timers are created stopped. The diagram timer starts with recording and the sync
        /// timer starts when 3D sync is enabled.
        /// </summary>
        public DiagramViewModel(IMessenger messenger) : base(messenger)
        {
            IsActive = true;
            diagramTimer = new Timer
            {
                Interval = diagramTimerInterval,
            };
            diagramTimer.Tick += DiagramTimer_Tick;

            syncTimer = new Timer
            {
                Interval = syncTimerInterval,
            };
            syncTimer.Tick += SyncTimer_Tick;

            ZoomAllCommand = new RelayCommand(ZoomAll);
            AlignYAxesCommand = new RelayCommand(() => CenterYAxes(true));
            ResetCommand = new RelayCommand(() => ResetAxes());
            // Gives MultipleAxesPlotCommands the same messenger. The string messages handled in
            // Receive(ValueChangedMessage<string>) are compared against its command names.
            MultipleAxesPlotCommands.Messenger = messenger;
        }

        public void Receive(StartRecording message)
        {
            // The robot being recorded may differ from selectedRobotId. The diagram and the 3D
            // messages always read the records of the selected robot only.
            StartRecording(message.RobotId, message.TcpPositionOffset);
        }

        public void Receive(StopRecording message)
        {
            StopRecording();
        }

        public void Receive(ContinueRecording message)
        {
            ContinueRecording();
        }

        public void Receive(ResetRecording message)
        {
            // Marshalled to the UI thread because the reset replaces the store and clears series
            // points that the UI-thread timer also touches.
            Helpers.ProcessOnUiThread(() => ResetRecording());
        }

        public void Receive(ValuesRecorded message)
        {
            // Only stores the values. Drawing happens on the next diagram timer tick, at most one
            // second later.
            recordStore.StoreRecord(message.RobotId, message.TimeStamp, message.Values);
        }

        public void Receive(DiagramVisualizationChanged message)
        {
            DiagramConfigurationChanged(
                message.RobotId,
                message.Channels,
                message.ConfigChangeType,
                message.PrimaryAxisSettings,
                message.SecondaryAxisSettings);
        }

        public void Receive(TimeWindowSynchronisationChanged message)
        {
            // Marshalled because the handler starts or stops a Windows Forms timer and may send a
            // 3D reset built from the plot.
            Helpers.ProcessOnUiThread(() => TimeWindowSynchronisationChanged(message.Is3DSyncEnabled));
        }

        public void Receive(ValueChangedMessage<string> message)
        {
            // Reset zooms to all data. Pan and Zoom clear the centered flag so the periodic
            // recentering stops overriding the user's Y view. Pan_X moves only the time axis and
            // leaves the flag alone. Any other value is checked against the theme-change constant.
            switch (message.Value)
            {
                case "MultipleAxesPlotCommands_OxyPlot_Reset":
                    ZoomAll();
                    break;
                case "MultipleAxesPlotCommands_OxyPlot_Pan":
                case "MultipleAxesPlotCommands_OxyPlot_Zoom":
                    AreYAxesCentered = false;
                    break;
                case "MultipleAxesPlotCommands_OxyPlot_Pan_X":
                    break;
                default:
                    if (message.Value == Constants.ApplicationThemeChanged)
                    {
                        PlotModel.ApplicationThemeChanged();
                    }
                    break;
            }
        }

        private void InitializePlotModel()
        {
            // Assigning through the property rather than the field moves the SelectedPointsChanged
            // subscription to the new model.
            PlotModel = new PlotModelEx();
        }

        /// <summary>
        /// Initialize prepares the store for this robot. The flag lets UpdateDiagram make the time
        /// axis follow the latest record.
        /// </summary>
        private void StartRecording(Guid robotId, int tcpPositionOffset)
        {
            recordStore.Initialize(robotId, tcpPositionOffset);
            diagramTimer.Start();
            isSimulationRunning = true;
        }

        private void StopRecording()
        {
            // The timer is stopped before the records are finalized, so no tick can draw from the
            // store while it is being finalized.
            diagramTimer.Stop();
            recordStore.FinalizeRecords();
            if (selectedRobotId != null)
            {
                Guid robotId = selectedRobotId.Value;
                RecordStore.RecordCollection selectedRecordCollection = recordStore.GetRecords(robotId);
                if (selectedRecordCollection != null)
                {
                    // isSimulationRunning is still true at this point, so this last redraw also
                    // moves the time axis to the final ten seconds. The flag is cleared only at
                    // the end of the method.
                    UpdateDiagram(selectedRecordCollection.Records);
                    // With sync on, the 3D view gets only the records in the visible window.
                    // Otherwise Reset3D() sends the whole filtered time range.
                    Axis xAxis = is3DSyncEnabled ? GetXAxis() : null;
                    if (xAxis != null)
                    {
                        Reset3D(robotId, selectedRecordCollection,
                            xAxis.ActualMinimum, xAxis.ActualMaximum);
                    }
                    else
                    {
                        Reset3D();
                    }
                }
            }

            isSimulationRunning = false;
        }

        /// <summary>
        /// Unlike StartRecording, this does not reinitialize the store, so new records continue the
        /// existing collection.
        /// </summary>
        private void ContinueRecording()
        {
            isSimulationRunning = true;
            diagramTimer.Start();
        }

        /// <summary>
        /// The series and axes are kept but emptied. Clearing the points is required because
        /// UpdateSeries appends only from the current point count, and stale points would make it
        /// skip the new store's records.
        /// </summary>
        private void ResetRecording()
        {
            isSimulationRunning = false;
            recordStore = new RecordStore();
            foreach (LineSeries series in plotModel.Series.OfType<LineSeries>().ToList())
            {
                series.Points.Clear();
            }
            PlotModel.ClearSelection();
            PlotModel.InvalidatePlot(true);
            // The running flag is already false here, so ResetAxes recentres a ten-second window
            // around the current middle instead of only resetting the zoom.
            ResetAxes();
            if (selectedRobotId != null)
            {
                Guid robotId = selectedRobotId.Value;
                // An empty record list tells the 3D view to drop what it shows for the selected
                // robot.
                Reset3DVisualization.Send(
                    Messenger,
                    robotId,
                    new List<RecordStore.RecordCollection.Record>(),
                    CollectPrimaryChannels());
            }
        }

        /// <summary>
        /// The first SaveRobotAxisData stores the axes of the previously selected robot before
        /// selectedRobotId changes. The last one stores the rebuilt axes under the new robot.
        /// lastSynchronizedTimeWindow is cleared so the next sync tick resends the window.
        /// </summary>
        private void DiagramConfigurationChanged(
            Guid robotId,
            IEnumerable<Channel> channels,
            ConfigChangeType configChangeType,
            AxisSettings primaryAxisSettings,
            AxisSettings secondaryAxisSettings)
        {
            SaveRobotAxisData();
            selectedRobotId = robotId;

            switch (configChangeType)
            {
                // ConfigChangeType.FullReInit: the case when a robot is selected again; the program's diagram is completely reinitialized
                case ConfigChangeType.FullReInit:
                    // A robot selected before gets its saved axes back, including the zoom.
                    // Otherwise the diagram is built fresh with a ten-second time window.
                    if (robotAxisData.ContainsKey(selectedRobotId.Value))
                    {
                        InitializeDiagramWithSavedData(channels);
                    }
                    else
                    {
                        InitializeDiagram(channels, primaryAxisSettings, secondaryAxisSettings);
                    }
                    break;
                // ConfigChangeType.DiagramConfigChanged: the case when a new channel is added in the diagram config dialog; all the axes and lines need to be reinitialized
                case ConfigChangeType.DiagramConfigChanged:
                    // The time axis is left as it is. Only the Y axes, the series and the limit
                    // lines are rebuilt.
                    ReInitPrimaryAxis(primaryAxisSettings);
                    ReInitSecondaryAxis(secondaryAxisSettings);
                    ReInitSeries(channels);
                    ReInitExtraGridLines(channels);
                    PlotModel.HideTooltip();
                    break;
                // ConfigChangeType.DiagramSubsetConfigChanged/ConfigChangeType.DiagramRangeConfigChanged: the cases when a channel range or subset is changed in the diagram config dialog; only line series need reintialization
                case ConfigChangeType.DiagramSubsetConfigChanged: 
                case ConfigChangeType.DiagramRangeConfigChanged:
                    // Only series and limit lines change, so the current Y axes and zoom stay.
                    ReInitSeries(channels);
                    ReInitExtraGridLines(channels);
                    PlotModel.HideTooltip();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(configChangeType), configChangeType, null);
            }

            // there is no useful data before new selection has been recorded, we ignore that
            RecordStore.RecordCollection recordCollection = recordStore.GetRecords(robotId);
            // GetRecords returns null for a robot the store was never initialized for. In that
            // case the diagram stays empty and nothing is sent to the 3D view.
            if (recordCollection != null)
            {
                UpdateDiagram(recordCollection.Records);
                Axis xAxis = is3DSyncEnabled ? GetXAxis() : null;
                if (xAxis != null)
                {
                    Reset3D(robotId, recordCollection, xAxis.ActualMinimum, xAxis.ActualMaximum);
                }
                else
                {
                    // Here the primary channels come from the message rather than from the plot
                    // series, which hold the same channels after ReInitSeries.
                    IEnumerable<Channel> primaryChannels = channels
                        .Where(c => c.Visualization.YAxis == ChannelVisualization.YAxisKind.Primary);

                    Reset3DVisualization.Send(
                        Messenger,
                        robotId,
                        recordCollection.FilteredRecords,
                        primaryChannels);
                }
            }

            // Only a full configuration change can bring new axes or units, so only then are the Y
            // limits fitted again.
            if (configChangeType == ConfigChangeType.DiagramConfigChanged)
            {
                UpdateYAxesLimits();
            }

            SaveRobotAxisData();
            lastSynchronizedTimeWindow = null;
        }

        private void UpdateYAxesLimits()
        {
            // Keeps the current mode: centered axes stay symmetric around zero, and uncentered
            // axes are fitted tightly to the data.
            if (areYAxesCentered)
            {
                CenterYAxes(false);
            }
            else
            {
                FitYAxisToView(ChannelVisualization.YAxisKind.Primary);
                FitYAxisToView(ChannelVisualization.YAxisKind.Secondary);
                PlotModel.InvalidatePlot(false);
            }
        }

        /* Save current axis data in the internal dictionary */
        private void SaveRobotAxisData()
        {
            if (selectedRobotId != null)
            {
                Guid robotIdValue = selectedRobotId.Value;
                // Each axis is copied into a new LinearAxis whose Minimum and Maximum are the
                // currently visible ActualMinimum and ActualMaximum. Restoring the copy therefore
                // shows the same zoom. Extra gridlines are not copied, because
                // ReInitExtraGridLines recreates them.
                var axesToSave = new List<Axis>();
                foreach (Axis oldAxis in plotModel.Axes.ToList())
                {
                    axesToSave.Add(new LinearAxis
                    {
                        Key = oldAxis.Key,
                        Tag = oldAxis.Tag,
                        Position = oldAxis.Position,
                        Unit = oldAxis.Unit,
                        Title = oldAxis.Title,
                        Minimum = oldAxis.ActualMinimum,
                        Maximum = oldAxis.ActualMaximum,
                        AbsoluteMinimum=oldAxis.AbsoluteMinimum,
                        AbsoluteMaximum=oldAxis.AbsoluteMaximum
                    });
                }
                // Overwrites any earlier snapshot for the robot. Key, Tag and Position are kept so
                // GetAxis, GetXAxis and the series' YAxisKey still find the axes.
                robotAxisData[robotIdValue] = axesToSave;
            }
        }

        /// <summary>
        /// The caller has checked that robotAxisData holds the selected robot, so the indexer here
        /// does not miss.
        /// </summary>
        private void InitializeDiagramWithSavedData(IEnumerable<Channel> channels)
        {
            if (selectedRobotId != null)
            {
                Guid robotIdValue = selectedRobotId.Value;
                InitializePlotModel();
                foreach (Axis axis in robotAxisData[robotIdValue])
                {
                    // The saved instances themselves go into the new model. Reset drops any pan or
                    // zoom offsets so the stored Minimum and Maximum take effect.
                    PlotModel.Axes.Add(axis);
                    axis.Reset();
                }
                ReInitSeries(channels);
                ReInitExtraGridLines(channels);
            }
            PlotModel.HideTooltip();
        }

        private void TimeWindowSynchronisationChanged(bool is3DSyncEnabled)
        {
            this.is3DSyncEnabled = is3DSyncEnabled;

            // Enabling only starts the timer, and the first tick syncs when no window has been
            // sent yet. Disabling sends the full filtered range so the 3D view no longer shows a
            // partial window.
            if (is3DSyncEnabled)
            {
                syncTimer.Start();
            }
            else
            {
                syncTimer.Stop();
                Reset3D();
            }
        }

        /// <summary>
        /// With a last window of (2.0, 12.0), a current window of (2.00005, 12.0) differs by
        /// 0.00005 at most, which is within 0.0001, so no resend happens. A window of (2.5, 12.5)
        /// triggers one. With no window stored, the result is always true.
        /// </summary>
        private bool IsSynchronizationNeeded(double xMin, double xMax)
        {
            if (lastSynchronizedTimeWindow.HasValue)
            {
                var (synchronizedXMin, synchronizedXMax) = lastSynchronizedTimeWindow.Value;
                return Math.Abs(synchronizedXMin - xMin) > equalityThreshold
                    || Math.Abs(synchronizedXMax - xMax) > equalityThreshold;
            }
            return true;
        }

        /// <summary>
        /// Sends the span from the earliest to the latest filtered timestamp. With no store entry
        /// or no filtered records nothing is sent, but the stored window is still cleared.
        /// </summary>
        private void Reset3D()
        {
            lastSynchronizedTimeWindow = null;
            if (selectedRobotId != null)
            {
                Guid robotId = selectedRobotId.Value;
                RecordStore.RecordCollection recordCollection = recordStore.GetRecords(robotId);
                if (recordCollection != null && recordCollection.FilteredRecords.Any())
                {
                    double xMin = recordCollection.FilteredRecords.Min(r => r.TimeStamp);
                    double xMax = recordCollection.FilteredRecords.Max(r => r.TimeStamp);
                    Reset3D(robotId, recordCollection, xMin, xMax);
                }
            }
        }
        
        private void Reset3D(Guid robotId, RecordStore.RecordCollection recordCollection, double xMin, double xMax)
        {
            // The unwidened window is stored so IsSynchronizationNeeded compares against the axis
            // values themselves. Widening lets the strict comparisons keep records exactly on the
            // bounds. For example, with xMin 2 a record at 2.0 passes because 2.0 > 1.9999.
            lastSynchronizedTimeWindow = (xMin, xMax);
            // expand because > min && < max is used below
            xMin -= equalityThreshold;
            xMax += equalityThreshold;

            List<RecordStore.RecordCollection.Record> filteredRecords = recordCollection.FilteredRecords
                .Where(r => r.TimeStamp > xMin && r.TimeStamp < xMax)
                .ToList();

            Reset3DVisualization.Send(Messenger, robotId, filteredRecords, CollectPrimaryChannels());
        }

        /// <summary>
        /// Runs every second while recording. It appends the new records, then sends either a reset
        /// limited to the visible window (sync on) or an update with all filtered records. The
        /// return stops the windowed reset from also being followed by an update.
        /// </summary>
        private void DiagramTimer_Tick(object sender, EventArgs e)
        {
            if (selectedRobotId != null)
            {
                Guid robotId = selectedRobotId.Value;
                RecordStore.RecordCollection selectedRecordCollection = recordStore.GetRecords(robotId);
                if (selectedRecordCollection != null)
                {
                    UpdateDiagram(selectedRecordCollection.Records);
                    
                    if (is3DSyncEnabled)
                    {
                        Axis xAxis = GetXAxis();
                        if (xAxis != null)
                        {
                            Reset3D(robotId, selectedRecordCollection,
                                xAxis.ActualMinimum, xAxis.ActualMaximum);
                            return;
                        }
                    }
                    Update3DVisualization.Send(Messenger, robotId,
                        selectedRecordCollection.FilteredRecords,
                        CollectPrimaryChannels());
                }
            }
        }

        private void SyncTimer_Tick(object sender, EventArgs e)
        {
            // While recording, the diagram timer already syncs the 3D view each second, so this
            // timer acts only after recording stops. It then catches the user's panning and
            // zooming of the time axis.
            if (!isSimulationRunning)
            {
                Axis xAxis = GetXAxis();
                if (xAxis != null)
                {
                    double xMin = xAxis.ActualMinimum;
                    double xMax = xAxis.ActualMaximum;
                    if (IsSynchronizationNeeded(xMin, xMax))
                    {
                        if (selectedRobotId != null)
                        {
                            Guid robotId = selectedRobotId.Value;
                            RecordStore.RecordCollection recordCollection = recordStore.GetRecords(robotId);
                            if (recordCollection != null)
                            {
                                Reset3D(robotId, recordCollection, xMin, xMax);
                            }
                        }
                    }
                }
            }
        }
        /* Diagram is initialized for the first time for a robot (no data preservation from a previous configuration or the program is opened in the first time */
        private void InitializeDiagram(IEnumerable<Channel> channels, AxisSettings primaryAxisSettings, AxisSettings secondaryAxisSettings)
        {
            // The new model starts without axes, so ReInitXAxis below always takes its add branch.
            // With no channels the model stays without axes, and later time-axis steps find no
            // axis and do nothing.
            InitializePlotModel();

            if (channels.Any())
            {
                ReInitXAxis();
                ReInitPrimaryAxis(primaryAxisSettings);
                ReInitSecondaryAxis(secondaryAxisSettings);
                ReInitSeries(channels);
                ReInitExtraGridLines(channels);
                PlotModel.HideTooltip();
            }
        }

        /// <summary>
        /// An existing time axis keeps its centre, shown as a ten-second window clamped at zero.
        /// Actual 20..40 gives centre 30 and a window of 25..35. Actual 0..6 gives 3 - 5 = -2,
        /// which clamps to 0..10.
        /// </summary>
        private void ReInitXAxis()
        {
            Axis xAxis = GetXAxis();
            if (xAxis != null)
            {
                double minimum = Math.Max((xAxis.ActualMaximum + xAxis.ActualMinimum) * 0.5 - timeWindowLength * 0.5, 0);
                xAxis.Minimum = minimum;
                xAxis.Maximum = minimum + timeWindowLength;
                xAxis.Reset();
                return;
            }

            // AbsoluteMaximum of ten seconds limits panning until UpdateDiagram raises it to the
            // latest timestamp.
            PlotModel.Axes.Add(new LinearAxis
            {
                Title = Resources.diagram_x_axis_title,
                Unit = "s",
                Position = AxisPosition.Bottom,
                Minimum = 0,
                Maximum = timeWindowLength,
                AbsoluteMinimum = 0,
                AbsoluteMaximum = timeWindowLength
            });
        }

        /// <summary>
        /// A null setting leaves any existing primary axis unchanged. An existing axis gets only
        /// new labels and a zoom reset, so its position and key stay as they are.
        /// </summary>
        private void ReInitPrimaryAxis(AxisSettings axisSettings)
        {
            Axis axis = GetAxis(ChannelVisualization.YAxisKind.Primary);
            if (axisSettings == null)
            {
                return;
            }

            if (axis != null)
            {
                axis.Unit = axisSettings.Unit;
                axis.Title = axisSettings.Title;
                axis.Reset();
                return;
            }

            PlotModel.Axes.Add(new LinearAxis
            {
                Key = PrimaryAxisKey,
                Tag = ChannelVisualization.YAxisKind.Primary,
                Position = AxisPosition.Left,
                Unit = axisSettings.Unit,
                Title = axisSettings.Title
            });
        }

        private void ReInitSecondaryAxis(AxisSettings axisSettings)
        {
            // A null setting removes the right-hand axis, which is how a configuration without
            // secondary channels drops it.
            Axis axis = GetAxis(ChannelVisualization.YAxisKind.Secondary);
            if (axisSettings == null)
            {
                if (axis != null)
                {
                    PlotModel.Axes.Remove(axis);
                }
                return;
            }

            if (axis != null)
            {
                axis.Unit = axisSettings.Unit;
                axis.Title = axisSettings.Title;
                axis.Reset();
                return;
            }

            PlotModel.Axes.Add(new LinearAxis
            {
                Key = SecondaryAxisKey,
                Tag = ChannelVisualization.YAxisKind.Secondary,
                Position = AxisPosition.Right,
                Unit = axisSettings.Unit,
                Title = axisSettings.Title
            });
        }

        /// <summary>
        /// Clearing all series discards their points. They are refilled on the next UpdateDiagram
        /// because UpdateSeries then starts from zero existing points. Only Ranges and Simple
        /// visualizations are accepted, and any other kind throws.
        /// </summary>
        private void ReInitSeries(IEnumerable<Channel> channels)
        {
            PlotModel.Series.Clear();
            foreach (Channel channel in channels)
            {
                LineSeries series;
                switch (channel.Visualization)
                {
                    case ChannelVisualization.Ranges ranges:
                        series = CreateSeries(ranges);
                        break;
                    case ChannelVisualization.Simple simple:
                        series = CreateSeries(simple);
                        break;
                    default:
                        throw new NotSupportedException();
                }

                bool isPrimary = channel.Visualization.YAxis == ChannelVisualization.YAxisKind.Primary;
                series.Title = Localizer.Localize(channel.Configuration.ChannelName) + " (" + channel.Configuration.ComponentName + ")";
                // The Channel stored in Tag is what GetLineSeries, CollectPrimaryChannels and the
                // Y-axis fitting use to map a series back to its channel.
                series.Tag = channel;
                series.MarkerType = MarkerType.None;
                series.YAxisKey = isPrimary ? PrimaryAxisKey : SecondaryAxisKey;
                // In OxyPlot line series tracker strings, {0} is the series title, {2} the X value
                // and {4} the Y value, so the tooltip shows the name, the time in seconds and the
                // value with its unit.
                series.TrackerFormatString = "{0}\n" + Resources.diagram_x_axis_title + ": {2:0.00} s \n"
                    + Localizer.Localize(channel.Configuration.ChannelGroupName) + ": {4:0.00} " + channel.Configuration.Unit;
                // Secondary-axis series are dashed so they can be told apart from the solid
                // primary ones.
                series.LineStyle = isPrimary ? LineStyle.Automatic : LineStyle.Dash;
                PlotModel.Series.Add(series);
            }
            PlotModel.InvalidatePlot(true);
        }

        private void ReInitExtraGridLines(IEnumerable<Channel> channels)
        {
            Axis primaryAxis = GetAxis(ChannelVisualization.YAxisKind.Primary);
            if (primaryAxis != null)
            {
                // Old limit lines are cleared first. Then the first Ranges channel in the list
                // supplies the lines on the primary axis, whichever axis that channel is on.
                primaryAxis.ExtraGridlines = new double[0];
                ChannelVisualization.Ranges range = channels
                    .Where(ch => ch.Visualization is ChannelVisualization.Ranges)
                    .Select(ch => ch.Visualization)
                    .OfType<ChannelVisualization.Ranges>()
                    .FirstOrDefault();
                if (range != null)
                {
                    CreatePrimaryUpperLowerLimitLines(range, primaryAxis);
                }
                PlotModel.InvalidatePlot(false);
            }
        }

        private void CreatePrimaryUpperLowerLimitLines(ChannelVisualization.Ranges range, Axis primaryAxis)
        {
            var limits = new List<double>();
            // A NaN or infinite limit marks an open side and gets no line, so a range can draw
            // zero, one or two lines.
            if (!double.IsNaN(range.Lower.Limit) && !double.IsInfinity(range.Lower.Limit))
            {
                limits.Add(range.Lower.Limit);
            }
            if (!double.IsNaN(range.Upper.Limit) && !double.IsInfinity(range.Upper.Limit))
            {
                limits.Add(range.Upper.Limit);
            }
            primaryAxis.ExtraGridlines = limits.ToArray();
            primaryAxis.ExtraGridlineStyle = LineStyle.Dash;
            // Half-transparent grey (alpha 128 of 255), so the limit lines stay behind the data
            // lines.
            primaryAxis.ExtraGridlineColor = OxyColor.FromArgb(128, 128, 128, 128);
        }

        private LineSeries CreateSeries(ChannelVisualization.Ranges visualization)
        {
            // The three-colour series draws parts above LimitHi in ColorHi and parts below LimitLo
            // in ColorLo. Selected points show as circles of size 3.
            var series = new ThreeColorLineSeriesEx
            {
                Color = Helpers.Convert(visualization.LineColor),
                StrokeThickness = visualization.LineThickness,
                ColorHi = Helpers.Convert(visualization.Upper.Color),
                ColorLo = Helpers.Convert(visualization.Lower.Color),
                LimitHi = visualization.Upper.Limit,
                LimitLo = visualization.Lower.Limit,
                SelectedMarkerType = MarkerType.Circle,
                SelectedMarkerSize = 3
            };
            series.YAxisKey = visualization.YAxis == ChannelVisualization.YAxisKind.Primary ? PrimaryAxisKey : SecondaryAxisKey;
            return series;
        }

        private LineSeries CreateSeries(ChannelVisualization.Simple visualization)
        {
            var series = new LineSeriesEx
            {
                Color = Helpers.Convert(visualization.LineColor),
                StrokeThickness = visualization.LineThickness,
                SelectedMarkerType = MarkerType.Circle,
                SelectedMarkerSize = 3
            };
            series.YAxisKey = visualization.YAxis == ChannelVisualization.YAxisKind.Primary ? PrimaryAxisKey : SecondaryAxisKey;
            return series;
        }

        /// <summary>
        /// Draws the records of the selected robot. While running, the time axis follows the last
        /// record. At 23.4 s it shows 13.4..23.4, and at 4 s it shows 0..10, because the maximum is
        /// never below ten seconds. AbsoluteMaximum is raised in both states so panning can always
        /// reach the latest data.
        /// </summary>
        private void UpdateDiagram(IReadOnlyList<RecordStore.RecordCollection.Record> records)
        {
            foreach ((Channel channel, LineSeries series) in GetLineSeries())
            {
                ChannelConfiguration configuration = channel.Configuration;
                UpdateSeries(series, configuration, records);
            }

            Axis xAxis = GetXAxis();
            if (xAxis != null)
            {
                RecordStore.RecordCollection.Record lastRecord = GetLastRecord();
                if (lastRecord != null)
                {
                    double xMax = Math.Max(timeWindowLength, lastRecord.TimeStamp);
                    if (isSimulationRunning)
                    {
                        xAxis.Maximum = xMax;
                        xAxis.Minimum = Math.Max(0, lastRecord.TimeStamp - timeWindowLength);
                    }
                    xAxis.AbsoluteMaximum = xMax;
                }
            }

            // Only in centered mode are the Y axes refitted each tick. After the user pans or
            // zooms, their Y view is left alone.
            if (areYAxesCentered)
            {
                CenterYAxes(false);
            }

            PlotModel.UpdateTooltip();
        }

        /// <summary>
        /// Relies on the record list only growing and on the series holding exactly its first
        /// existingCount records. With 120 points and 150 records, records 120 to 149 are appended.
        /// configuration.Index picks the channel's column in each record's values.
        /// </summary>
        private void UpdateSeries(LineSeries series, ChannelConfiguration configuration, IReadOnlyList<RecordStore.RecordCollection.Record> records)
        {
            int existingCount = series.Points.Count;
            int newCount = records.Count;
            for (int i = existingCount; i < newCount; i++)
            {
                var record = records[i];
                series.Points.Add(new DataPoint(record.TimeStamp, record.Values[configuration.Index]));
            }
        }

        /// <summary>
        /// Shows the time axis from zero to the later of the last timestamp and ten seconds, then
        /// fits both Y axes in the current centered or uncentered mode.
        /// </summary>
        private void ZoomAll()
        {
            Axis xAxis = GetXAxis();
            if (xAxis != null)
            {
                xAxis.Minimum = 0;
                xAxis.Maximum = Math.Max(GetLastTimeStamp(), timeWindowLength);
                xAxis.Reset();
            }

            FitYAxisToView(ChannelVisualization.YAxisKind.Primary);
            FitYAxisToView(ChannelVisualization.YAxisKind.Secondary);

            PlotModel.UpdateTooltip();
        }

        /// <summary>
        /// Falls back to ten seconds when no robot is selected or nothing is recorded, so ZoomAll
        /// still shows one full window.
        /// </summary>
        private double GetLastTimeStamp()
            => GetLastRecord()?.TimeStamp ?? timeWindowLength;

        private RecordStore.RecordCollection.Record GetLastRecord()
        {
            Guid robotValue;
            if (selectedRobotId != null)
            {
                robotValue = selectedRobotId.Value;
            }
            else
            {
                return null;
            }
            var recordCollection = recordStore.GetRecords(robotValue);
            
            if (recordCollection == null)
            {
                return null;
            }
            
            return recordCollection.Records.LastOrDefault();
        }

        /// <summary>
        /// Despite their names, xMax and xMin hold the highest and lowest Y values of the non-empty
        /// series on this axis. With no such series or no axis, the axis is left unchanged.
        /// </summary>
        private void FitYAxisToView(ChannelVisualization.YAxisKind yAxisKind)
        {
            var series = GetLineSeries()
                .Where(t => t.Item1.Visualization.YAxis == yAxisKind && t.Item2.Points.Count > 0);

            double? xMax = series.Any()
                ? series.Max(t => t.Item2.MaxY)
                : null;

            double? xMin = series.Any()
                ? series.Min(t => t.Item2.MinY)
                : null;

            var axis = GetAxis(yAxisKind);

            if (axis != null && xMax.HasValue && xMin.HasValue)
            {
                if (AreYAxesCentered)
                {
                    // Symmetric around zero with a margin of 10 % of the larger magnitude. Max 8
                    // and min -3 give a magnitude of 8 and a margin of 0.8, so the axis shows
                    // -8.8..8.8.
                    double absoluteValue = Math.Max(Math.Abs(xMax.Value), Math.Abs(xMin.Value));
                    
                    double margin = absoluteValue * 2 * dialogMargin;
                    
                    axis.Minimum = -1 * absoluteValue - margin;
                    axis.Maximum = absoluteValue + margin;
                }
                else
                {
                    // Tight fit with 5 % of the data range added on each side. Data from 5 to 15
                    // gives a margin of 0.5, so the axis shows 4.5..15.5.
                    double xMaxXMinDiff = Math.Abs((xMax.Value - xMin.Value) * dialogMargin);

                    axis.Maximum = xMax.Value + xMaxXMinDiff;
                    axis.Minimum = xMin.Value - xMaxXMinDiff;
                }
                axis.Reset();
            }
        }
         
        /// <summary>
        /// With preserveZoom, used by AlignYAxesCommand, the current span is kept and moved onto
        /// zero. Without it, the axes are fitted to the data. Setting the flag makes later ticks
        /// keep the axes centered.
        /// </summary>
        private void CenterYAxes(bool preserveZoom = false)
        {
            CenterYAxis(ChannelVisualization.YAxisKind.Primary, preserveZoom);
            CenterYAxis(ChannelVisualization.YAxisKind.Secondary, preserveZoom);
            AreYAxesCentered = true;
            
            PlotModel.UpdateTooltip();
        }

        private void CenterYAxis(ChannelVisualization.YAxisKind axisKind, bool preserveZoom)
        {
            if (preserveZoom)
            {
                var axis = GetAxis(axisKind);
                if (axis != null)
                {
                    // Actual -2..6 has a span of 8 and becomes -4..4.
                    double span = axis.ActualMaximum - axis.ActualMinimum;
                    axis.Minimum = -span / 2;
                    axis.Maximum = span / 2;
                    axis.Reset();
                }
            }
            else
            {
                // GetMinMax returns the largest absolute value on this axis. With k = 7 the margin
                // is 0.35, giving -7.35..7.35. Without data on the axis it stays unchanged.
                double? minMax = GetMinMax(axisKind);
                if (minMax is double k)
                {
                    Axis axis = GetAxis(axisKind);
                    if (axis != null)
                    {
                        double margin = k * 0.05;
                        axis.Minimum = -1 * k - margin;
                        axis.Maximum = k + margin;
                        axis.Reset();
                    }
                }
            }
            PlotModel.UpdateTooltip();
        } 

        /// <summary>
        /// While running, Reset only drops the user's zoom, and the next tick sets the following
        /// window again. Otherwise a ten-second window is centred on the current view: actual
        /// 30..50 gives 35..45, and a middle of 3 clamps to 0..10.
        /// </summary>
        private void ResetAxes()
        {
            CenterYAxes();
            Axis xAxis = GetXAxis();
            if (xAxis != null)
            {
                if (isSimulationRunning)
                {
                    xAxis.Reset();
                }
                else
                {
                    var xMid = xAxis.ActualMinimum + (xAxis.ActualMaximum - xAxis.ActualMinimum) / 2;
                    xAxis.Minimum = Math.Max(xMid - timeWindowLength / 2, 0);
                    xAxis.Maximum = xAxis.Minimum + timeWindowLength;
                    xAxis.Reset();
                }
            }
            PlotModel.UpdateTooltip();
        }

        /// <summary>
        /// The time axis is found by its bottom position. Saved and restored axes keep Position, so
        /// the lookup still works after a robot switch.
        /// </summary>
        private Axis GetXAxis()
            => PlotModel.Axes.FirstOrDefault(a => a.Position == AxisPosition.Bottom);

        /// <summary>
        /// Y axes are found by their YAxisKind Tag, not by key.
        /// </summary>
        private Axis GetAxis(ChannelVisualization.YAxisKind axisKind)
            => PlotModel.Axes.FirstOrDefault(a => a.Tag is ChannelVisualization.YAxisKind kind && kind == axisKind);

        /// <summary>
        /// The first matching series seeds min and max through the null-coalescing assignment. For
        /// example, series ranges of -3..5 and -7..2 give min -7 and max 5, and the result is 7.
        /// With no non-empty series on the axis, the result is null.
        /// </summary>
        private double? GetMinMax(ChannelVisualization.YAxisKind axisKind)
        {
            double? min = null;
            double? max = null;
            foreach ((Channel channel, LineSeries lineSeries) in GetLineSeries()
                .Where(t => t.Item1.Visualization.YAxis == axisKind && t.Item2.Points.Count > 0))
            {
                min = min ??= lineSeries.MinY;
                max = max ??= lineSeries.MaxY;
                min = Math.Min(min.Value, lineSeries.MinY);
                max = Math.Max(max.Value, lineSeries.MaxY);
            }

            if (min is double minValue && max is double maxValue)
            {
                return Math.Max(Math.Abs(maxValue), Math.Abs(minValue));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Channels are read from the plot series in series order. ToList takes a snapshot, so
        /// later series changes do not alter what is sent in a message.
        /// </summary>
        private IEnumerable<Channel> CollectPrimaryChannels()
            => GetLineSeries()
                .Select(s => s.Item1)
                .Where(c => c.Visualization.YAxis == ChannelVisualization.YAxisKind.Primary)
                .ToList();

        /// <summary>
        /// Yields each series that is a LineSeries tagged with a Channel. The others map to a null
        /// nullable tuple, which OfType drops while unwrapping the rest.
        /// </summary>
        private IEnumerable<(Channel, LineSeries)> GetLineSeries()
            => PlotModel.Series
                .Select(s =>
                    s.Tag is Channel TryChannelValue &&
                    s is LineSeries TrylineSeriesValue
                        ? (TryChannelValue, TrylineSeriesValue)
                        : ((Channel channel, LineSeries series)?) null)
                .OfType<(Channel, LineSeries)>();

        /// <summary>
        /// GetSelectedTimeStamp returns the X of the first newly added point from the first series
        /// that has any. The store looks up the values recorded for that time, and when it finds
        /// some the 3D robot is rotated to that pose. Deselections alone add no indices and send
        /// nothing.
        /// </summary>
        private void SelectedPointsChanged(object sender, SelectedPointsChangedEventArgs e)
        {
            // see if we have a new value
            if (selectedRobotId != null)
            {
                Guid robotIdValue = selectedRobotId.Value;
                if (GetSelectedTimeStamp(e.AddedPointIndices) is double timeStamp)
                {
                    var item = recordStore.GetRecordedValues(robotIdValue, timeStamp);
                    if (item != null)
                    {
                        RotateRobot.Send(Messenger, robotIdValue, item);
                    }
                }
            }
        }

        // Get selected index of time axis
        private static double? GetSelectedTimeStamp(IEnumerable<KeyValuePair<ISelectableDataPointSeries, IList<int>>> pairs)
            => pairs
                .Select(pair => !pair.Value.Any()
                    ? null
                    : (double?)pair.Key.ComputedPoints[pair.Value.First()].X)
                .FirstOrDefault(timeStamp => timeStamp.HasValue);


        /// <summary>
        /// disposedValue makes repeated calls harmless. Both timers are disposed only on the
        /// explicit path, when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    diagramTimer.Dispose();
                    syncTimer.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
