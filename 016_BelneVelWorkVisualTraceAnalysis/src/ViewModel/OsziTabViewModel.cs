using BelneVel.Common.ResourceAccess;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.View.Controls;
using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel
{
    /// <summary>
    ///     Contains all DataSources which are used by TraceAnalysis.
    /// </summary>
    public class OsziTabViewModel : ChildViewModel, IOsziTabViewModel
    {
        /// <summary>
        /// Created on first access through TraceFileHandler and dropped again by
        /// RemoveLoadedTraceFilesFromMemory.
        /// </summary>
        private TraceFileHandler handler;
        private bool isRealTimeDependencyActive;

        /// <summary>
        ///     Default constructor with parent as parameter.
        /// </summary>
        /// <param name="parent">parent typically called from TraceAnalysis</param>
        /// <param name="motionInfoGraphPainter">motion info graph painter</param>
        public OsziTabViewModel(TraceAnalysisViewModel parent, ITraceMotionInfoGraphPainter motionInfoGraphPainter)
            : base(parent)
        {
            this.TraceInfo = new ObservableCollection<TraceInfoAdapter>();
            this.TraceData = new ObservableCollection<FullChannelDataSet>();
            this.AddedPointTraceNames = new List<string>();
            TraceMotionInfoGraphPainter = motionInfoGraphPainter;

            AddTraceMotionInfoPointToGraphCommand = new AddTraceMotionInfoPointToGraphCommand(this);
            RemoveTraceMotionInfoPointFromGraphCommand = new RemoveTraceMotionInfoPointFromGraphCommand(this);
            AddTraceChannelCommand = new AddTraceChannelCommand(this);
            RemoveTraceChannelCommand = new RemoveTraceChannelCommand(this);

            // Debounces graph redraws. Several update requests within 250 ms result in one
            // GraphUpdateRequired event. The timer belongs to the dispatcher of the constructing
            // thread, so the event is raised on that thread.
            this.DelayedUpdateTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
            this.DelayedUpdateTimer.Tick += DelayedUpdateTimerElapsed;
        }

        /// <summary>
        ///     Gets a value indicating whether the data of the TraceAnalysis is changed.
        /// </summary>
        public bool DataChanged { get; private set; }

        /// <summary>
        ///     Property is used to show the loaded channels in view
        /// </summary>
        public ObservableCollection<FullChannelDataSet> TraceData { get; private set; }

        /// <summary>
        ///     This event will be fired when visible channels are updated
        /// </summary>
        public event EventHandler GraphUpdateRequired;

        /// <summary>
        /// Invokes the <see cref="GraphUpdateRequired"/> event handler if necessary.
        /// </summary>
        /// <remarks>
        /// see FxCop CA2221
        /// </remarks>
        public void OnGraphUpdateRequired()
        {
            // Copied to a local first so a handler removed between the null check and the call
            // cannot cause a null invocation.
            var handlerGraphUpdateRequired = this.GraphUpdateRequired;
            if (handlerGraphUpdateRequired != null)
            {
                handlerGraphUpdateRequired(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a list of the traces that have already been added to the graph.
        /// </summary>
        public List<string> AddedPointTraceNames { get; private set; }

        /// <summary>
        /// Gets graph painter for trace info.
        /// </summary>
        public ITraceMotionInfoGraphPainter TraceMotionInfoGraphPainter { get; private set; }

        /// <summary>
        /// Gets and sets the chart plotter control to which TraceInfo entries draw paths to.
        /// </summary>
        public IChartPlotter ChartPlotter { get; set; }

        /// <summary>
        /// Gets and sets a value indicating whether a real time dependent TraceInfo is active. 
        /// </summary>
        public bool IsRealTimeDependencyActive
        {
            get
            {
                return this.isRealTimeDependencyActive;
            }

            set
            {
                // Notifies only on an actual change, so setting the same value raises no
                // PropertyChanged.
                if (this.isRealTimeDependencyActive == value)
                {
                    return;
                }

                this.isRealTimeDependencyActive = value;
                FirePropertyChanged("IsRealTimeDependencyActive");
            }
        }

        /// <summary>
        /// Starts a timer which triggers the <c>GraphUpdateRequired</c> event.
        /// </summary>
        public void StartDelayedGraphUpdate()
        {
            // A request while the timer is running does not restart it. The event fires 250 ms
            // after the first pending request, not the last one.
            if (this.DelayedUpdateTimer.IsEnabled == false)
            {
                this.DelayedUpdateTimer.Start();
            }
        }

        /// <summary>
        /// Stops a timer which triggers the <c>GraphUpdateRequired</c> event.
        /// </summary>
        public void StopDelayedGraphUpdate()
        {
            if (this.DelayedUpdateTimer.IsEnabled)
            {
                this.DelayedUpdateTimer.Stop();
            }
        }

        /// <summary>
        /// Exports the loaded channel data to a semicolon separated file.
        /// </summary>
        /// <param name="filename">The file path to write.</param>
        /// <returns>A value indicating whether the export of the graph data to a file was successful.</returns>
        public bool ExportToCsv(string filename)
        {
            // With no loaded channel, no file is created or overwritten and the method reports
            // failure.
            if (this.TraceData.Count == 0)
            {
                return false;
            }

            // FileMode.Create truncates an existing file at the chosen path.
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    // The header rows get one column per channel after the label column. The
                    // longest channel's value count decides how many data rows follow.
                    var maxValueProIndex = 0;
                    var lineChannelName = new StringBuilder("Trace name;");
                    var lineModuleName = new StringBuilder("Module name;");
                    var lineChannelId = new StringBuilder("Channel name;");
                    var lineScaleFactor = new StringBuilder("Channel rate;");
                    var lineNoOfValues = new StringBuilder("No of values;");
                    foreach (FullChannelDataSet data in this.TraceData)
                    {
                        lineChannelName.Append(data.TraceName);
                        lineChannelName.Append(";");

                        lineModuleName.Append(data.ModuleName);
                        lineModuleName.Append(";");

                        lineChannelId.Append(data.ChannelName);
                        lineChannelId.Append(";");

                        lineScaleFactor.Append(data.scaleFactor);
                        lineScaleFactor.Append(";");

                        lineNoOfValues.Append(data.ChannelHeader.noOfValues);
                        lineNoOfValues.Append(";");

                        // Example: channels with 3 and 5 values give 5 data rows, numbered 0 to 4.
                        if (data.ChannelHeader.noOfValues > maxValueProIndex)
                        {
                            maxValueProIndex = data.ChannelHeader.noOfValues;
                        }
                    }

                    writer.WriteLine(lineChannelName);
                    writer.WriteLine(lineModuleName);
                    writer.WriteLine(lineChannelId);
                    writer.WriteLine(lineScaleFactor);
                    writer.WriteLine(lineNoOfValues);
                    // Each data row starts with the sample index, then one cell per channel in
                    // TraceData order.
                    for (int index = 0; index < maxValueProIndex; index++)
                    {
                        writer.Write(index.ToString() + ";");

                        foreach (FullChannelDataSet data in this.TraceData)
                        {
                            // A channel shorter than the current index still writes its separator,
                            // leaving an empty cell, so later columns stay aligned. With 3 and 5
                            // values, rows 3 and 4 have an empty first channel cell.
                            if (data.Count > index)
                            {
                                writer.Write(data[index].ToString());
                            }

                            writer.Write(";");
                        }

                        writer.WriteLine();
                    }

                    writer.Flush();
                    writer.Close();
                }

                fs.Close();
            }

            return true;
        }

        /// <summary>
        /// Removes loaded trace files from memory.
        /// </summary>
        public void RemoveLoadedTraceFilesFromMemory()
        {
            // The next access to TraceFileHandler builds a new, empty handler.
            this.handler = null;
        }

        /// <summary>
        /// Resets the data changed flag.
        /// </summary>
        public void ResetDataChanged()
        {
            this.DataChanged = false;
        }

        /// <summary>
        /// Sets the data of the trace as changed.
        /// </summary>
        public void SetTraceDataChanged()
        {
            // Raising the notification for TraceData makes bindings re-read the collection.
            // DataChanged stays true until ResetDataChanged.
            FirePropertyChanged("TraceData");
            this.DataChanged = true;
        }

        /// <summary>
        /// Gets command for adding trace motion info point to graph.
        /// </summary>
        public ICommand AddTraceMotionInfoPointToGraphCommand { get; private set; }
        
        /// <summary>
        /// Gets timer used for update of the motion info graph when a received point changes.
        /// </summary>
        public DispatcherTimer DelayedUpdateTimer { get; private set; }
        
        /// <summary>
        /// Gets command for removing trace motion info point from graph.
        /// </summary>
        public ICommand RemoveTraceMotionInfoPointFromGraphCommand { get; private set; }
        
        /// <summary>
        /// Gets command for removing trace channel traces from graph.
        /// </summary>
        public ICommand RemoveTraceChannelCommand { get; private set; }
        
        /// <summary>
        /// Gets command for adding trace channel traces to graph.
        /// </summary>
        public ICommand AddTraceChannelCommand { get; private set; }
        public ObservableCollection<TraceInfoAdapter> TraceInfo { get; private set; }
        /// <summary>
        /// Created lazily, so a handler exists only once something asks for it.
        /// </summary>
        public TraceFileHandler TraceFileHandler => this.handler ?? (this.handler = new TraceFileHandler());

        protected override void Dispose(bool disposing)
        {
            if (this.DelayedUpdateTimer != null)
            {
                // A running DispatcherTimer is kept alive by its dispatcher. Detaching Tick stops
                // it from calling into this instance after disposal.
                this.DelayedUpdateTimer.Tick -= DelayedUpdateTimerElapsed;
            }

            base.Dispose(disposing);
        }

        private void DelayedUpdateTimerElapsed(object sender, EventArgs e)
        {
            // Stopped before raising the event, so each start of the timer yields exactly one
            // event.
            this.DelayedUpdateTimer.Stop();
            this.OnGraphUpdateRequired();
        }

        /// <summary>
        /// Exposes the inherited Resources through the interface type.
        /// </summary>
        IIndexedResourceAccessor IOsziTabViewModel.Resources
        {
            get
            {
                return this.Resources;
            }
        }

    }
}
