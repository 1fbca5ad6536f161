/*
 * Cyclic background task that connects to a monitoring facade, lists the data sources and their
 * data points, and then reads values on each cycle. Boot creates the facade, fetches the sources,
 * then fetches the points per source, setting Connecting around the work. Run reads PointsToRead
 * and passes the whole answer to ValuesUpdated subscribers. A failed or null read calls Reset. The
 * read list is cached and rebuilt only after the owner's SelectedDataSource changes. Property
 * change events are raised on the caller's thread and are suppressed while shutting down.
 */
namespace BelneVel.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;

    using BelneVel.Contracts.DataAccess;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Contracts.Monitoring;
    using BelneVel.OnlineServicesFacade;

    public class Updater : CyclicTask, INotifyPropertyChanged
    {
        /// <summary>
        /// True means the next PointsToRead get rebuilds the list; it starts true so that the first
        /// read builds it.
        /// </summary>
        private bool clearPointsToRead = true;

        private bool connecting;

        private FullDeviceInfo deviceInfo;

        private IDictionary<string, IList<DataPointDescription>> innerDataPoints;

        private IList<DataSourceDescription> innerDataSources;

        private IList<DataIdentifier> pointsToRead;

        /// <summary>
        /// Set by Shutdown and cleared by Boot; while it is true FirePropertyChanged raises
        /// nothing.
        /// </summary>
        private bool shuttingDown;

        /// <summary>
        /// Without device info, UpdateInvisibleModules is false, so only the selected module's
        /// variables are read. The owner subscription resets the read list when the selection
        /// changes.
        /// </summary>
        public Updater(ControllerDiagnosticsViewModel owner)
            : base(2000, 3)
        {
            this.Owner = owner ?? throw new ArgumentNullException(nameof (owner));
            this.UpdateInvisibleModules = false;

            owner.PropertyChanged += this.OnOwnerPropertyChanged;
        }

        /// <summary>
        /// With device info, variables of the other modules are read as well, limited to those that
        /// are monitorable or have limits.
        /// </summary>
        public Updater(ControllerDiagnosticsViewModel owner, FullDeviceInfo deviceInfo)
            : this(owner)
        {
            this.DeviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            this.UpdateInvisibleModules = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal event EventHandler<ValuesUpdatedEventArgs> ValuesUpdated;

        public bool Connecting
        {
            get
            {
                return this.connecting;
            }

            private set
            {
                if (this.connecting == value)
                {
                    return;
                }

                this.connecting = value;
                this.FirePropertyChanged("Connecting");
            }
        }

        /// <summary>
        /// Maps a data source path to its data points. Each ModuleDiagnosticsViewModel rebuilds its
        /// variables when "DataPoints" is raised.
        /// </summary>
        public IDictionary<string, IList<DataPointDescription>> DataPoints
        {
            get
            {
                return this.innerDataPoints;
            }

            set
            {
                if (this.innerDataPoints == value)
                {
                    return;
                }

                this.innerDataPoints = value;
                this.FirePropertyChanged("DataPoints");
            }
        }

        public IList<DataSourceDescription> DataSources
        {
            get
            {
                return this.innerDataSources;
            }

            set
            {
                if (this.innerDataSources == value)
                {
                    return;
                }

                this.innerDataSources = value;
                this.FirePropertyChanged("DataSources");
            }
        }

        public FullDeviceInfo DeviceInfo
        {
            get
            {
                return this.deviceInfo;
            }

            private set
            {
                if (this.deviceInfo == value)
                {
                    return;
                }

                this.deviceInfo = value;
                this.FirePropertyChanged("DeviceInfo");
            }
        }

        /// <summary>
        /// When set, Run writes a timestamp line and then one "identifier: value" line per read
        /// value; Shutdown closes and clears it.
        /// </summary>
        public StreamWriter LogFile { get; set; }

        /// <summary>
        /// Under LockObject, a flagged rebuild adds every variable of the selected module. When
        /// UpdateInvisibleModules is set, it then adds the monitorable or limited variables of the
        /// other modules. The same list instance is returned until the next reset.
        /// </summary>
        internal IList<DataIdentifier> PointsToRead
        {
            get
            {
                lock (this.LockObject)
                {
                    if (this.clearPointsToRead)
                    {
                        this.clearPointsToRead = false;
                        this.pointsToRead = new List<DataIdentifier>();
                        DiagnosticsMonitor.IDataSourceDescription selectedModule = this.Owner.SelectedDataSource;
                        if (selectedModule != null)
                        {
                            foreach (VariableDiagnosticsViewModel variable in selectedModule.Variables)
                            {
                                this.pointsToRead.Add(variable.Identifier);
                            }
                        }

                        if (this.UpdateInvisibleModules)
                        {
                            foreach (ModuleDiagnosticsViewModel module in this.Owner.DataSources)
                            {
                                // Compared by reference to skip the selected module, whose
                                // variables were already added above.
                                if (!ReferenceEquals(module, this.Owner.SelectedDataSource))
                                {
                                    foreach (VariableDiagnosticsViewModel variable in module.Variables)
                                    {
                                        if (variable.DataPointDescription.Type.IsMonitorable()
                                            || variable.DataPointDescription.HasLimits())
                                        {
                                            this.pointsToRead.Add(variable.Identifier);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return this.pointsToRead;
            }

            // Accepts only null, as a signal to rebuild on the next get; any other value throws
            // ArgumentException.
            set
            {
                if (value != null)
                {
                    throw new ArgumentException();
                }

                this.clearPointsToRead = true;
            }
        }

        private MonitoringFacade Facade { get; set; }

        private ControllerDiagnosticsViewModel Owner { get; set; }

        private bool UpdateInvisibleModules { get; set; }

        /// <summary>
        /// Init first disposes any earlier facade and clears the lists. The facade must exist
        /// before the sources are fetched, and the sources before the points. If a step fails,
        /// false is returned and Connecting stays true.
        /// </summary>
        protected override bool Boot()
        {
            this.shuttingDown = false;
            this.Connecting = true;
            this.Init();
            if (!this.CreateMonitoringFacade())
            {
                return false;
            }

            if (!this.CreateListOfModules())
            {
                return false;
            }

            this.CreateListsOfDataPoints();

            this.Connecting = false;

            return true;
        }

        protected override void Log(Exception exception)
        {
            this.Owner.TraceSource.WriteException(exception, true, "Unhandeled Exception");
        }

        /// <summary>
        /// An exception from ReadData is passed to LogOnce and then Reset; a null answer resets
        /// without logging. The current selection is read through PointsToRead on each cycle.
        /// </summary>
        protected override void Run()
        {
            IList<DataValue> answer;
            try
            {
                answer = this.Facade.ReadData(this.PointsToRead);
            }
            catch (Exception exception)
            {
                this.LogOnce(exception);
                this.Reset();

                return;
            }

            if (answer == null)
            {
                this.Reset();

                return;
            }

            if (this.LogFile != null)
            {
                this.LogFile.WriteLine(DateTime.Now);
                foreach (DataValue value in answer)
                {
                    this.LogFile.WriteLine(value.Identifier + ": " + value.CurrentValue.Value);
                }
            }

            // Handlers run synchronously on this thread with the full answer; each module filters
            // by its own keys.
            if (this.ValuesUpdated != null)
            {
                lock (this.ValuesUpdated)
                {
                    this.ValuesUpdated(this, new ValuesUpdatedEventArgs(answer));
                }
            }
        }

        /// <summary>
        /// The flag is set before Init, so clearing DataSources and DataPoints raises no
        /// notifications.
        /// </summary>
        protected override void Shutdown()
        {
            this.shuttingDown = true;

            if (this.LogFile != null)
            {
                this.LogFile.Close();
                this.LogFile = null;
            }

            this.Init();
        }

        private bool CreateListOfModules()
        {
            try
            {
                this.DataSources = this.Facade.GetDataSources();
            }
            catch (Exception exception)
            {
                this.LogOnce(exception);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Duplicate paths are logged as warnings and skipped, so the first one is kept. Sources
        /// whose GetDataPoints throws or returns null are left out, and the exception is passed to
        /// LogOnce.
        /// </summary>
        private void CreateListsOfDataPoints()
        {
            var dataPoints = new Dictionary<string, IList<DataPointDescription>>();
            foreach (DataSourceDescription dataSource in this.DataSources)
            {
                string path = dataSource.GetFullPath();
                if (dataPoints.ContainsKey(path))
                {
                    this.Log("Duplicate DataSource", path);
                    continue;
                }

                IList<DataPointDescription> variables = null;
                try
                {
                    variables = this.Facade.GetDataPoints(dataSource);
                }
                catch (Exception exception)
                {
                    this.LogOnce(exception);
                }

                if (variables != null)
                {
                    dataPoints.Add(path, variables);
                }
            }

            this.DataPoints = dataPoints;
        }

        /// <summary>
        /// Without DeviceInfo the facade uses its parameterless constructor; with DeviceInfo it
        /// also gets the owner's credential provider. An existing DeviceInfo is kept. Otherwise
        /// Facade.Target is used if it is a FullDeviceInfo, and if not it is wrapped in a new
        /// FullDeviceInfo.
        /// </summary>
        private bool CreateMonitoringFacade()
        {
            try
            {
                this.Facade = this.DeviceInfo == null
                                 ? new MonitoringFacade()
                                 : new MonitoringFacade(this.DeviceInfo, this.Owner.CredentialProvider);
                this.DeviceInfo = this.DeviceInfo ?? this.Facade.Target as FullDeviceInfo
                                  ?? new FullDeviceInfo(this.Facade.Target);
            }
            catch (Exception exception)
            {
                this.LogOnce(exception);

                return false;
            }

            return true;
        }

        private void FirePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null) && !this.shuttingDown)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Disposes and drops the facade, then clears both lists.
        /// </summary>
        private void Init()
        {
            if (this.Facade != null)
            {
                this.Facade.Dispose();
                this.Facade = null;
            }

            this.DataSources = null;
            this.DataPoints = null;
        }

        /// <summary>
        /// Writes a Warning event with id 0 to the owner's TraceSource, using message as the format
        /// string.
        /// </summary>
        private void Log(string message, params object[] parameters)
        {
            this.Owner.TraceSource.TraceEvent(System.Diagnostics.TraceEventType.Warning, 0, message, parameters);
        }

        /// <summary>
        /// Wraps the single parameter in an array, as in Log("Duplicate DataSource", path).
        /// </summary>
        private void Log(string message, object parameter)
        {
            this.Log(message, new[] { parameter });
        }

        private void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedDataSource")
            {
                this.PointsToRead = null;
            }
        }

        /// <summary>
        /// Carries the read values to ValuesUpdated handlers; a null list is rejected.
        /// </summary>
        internal class ValuesUpdatedEventArgs : EventArgs
        {
            public ValuesUpdatedEventArgs(IList<DataValue> values)
            {
                this.Values = values ?? throw new ArgumentNullException(nameof (values));
            }

            public IList<DataValue> Values { get; private set; }
        }
    }
}
