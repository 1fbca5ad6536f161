using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Monitoring;
using BelneVel.Diagnostics.CellDiagnosticsControl;
using BelneVel.Diagnostics.Configuration;
using BelneVel.OnlineServicesFacade;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Color = System.Windows.Media.Color;

namespace BelneVel.Diagnostics
{
    /// <summary>
    ///     View model for the robot controller diagnostics.
    /// </summary>
    [CLSCompliant(false)]
    public class ControllerDiagnosticsViewModel : ViewModelBase
    {
        private ConfigurationRoot configuration;
        private UnitConverter converter;
        private IList<ModuleDiagnosticsViewModel> dataSources;
        private string errorMessage;
        private string errorResource;
        private bool isExpanded;
        private DataSourceTreeVM moduleTreeViewModel;
        private DiagnosticsMonitor.IDataSourceDescription selectedDataSource;
        private List<DataSourceNode> treeNodesChildren;
        private Updater updateTask;
        private ICredentialProvider credentialProvider;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ControllerDiagnosticsViewModel"/> class.
        /// </summary>
        public ControllerDiagnosticsViewModel()
        {
            TraceSource = TraceSourceFactory.GetSource(GetType().FullName);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ControllerDiagnosticsViewModel"/> class for a given device.
        /// </summary>
        /// <param name="deviceInfo">
        ///     Information about the device.
        /// </param>
        protected ControllerDiagnosticsViewModel(FullDeviceInfo deviceInfo) : this()
        {
            if (deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            // The updater is started at once, through Init and the UpdateTask setter.
            Init(new Updater(this, deviceInfo));
        }

        private Color color = Colors.Green;

        /// <summary>
        ///     Gets the color of the controller.
        /// </summary>
        /// <remarks>
        ///     As controllers have no colors on their own the color of the controller will be
        ///     synchronized with the colors of it's modules by <see cref="UpdateColor"/>. 
        /// </remarks>
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                // Unchanged values are skipped, so UpdateColor notifies only on a real change.
                if (color.Equals(value))
                    return;
                color = value;
                FirePropertyChanged(nameof(Color));
            }
        }

        public ConfigurationRoot Configuration
        {
            get
            {
                // The section is read lazily. A missing section, or one of another type, is logged
                // and null is returned. Because nothing is cached in that case, the next access
                // reads again. Validate runs only after a successful read.
                if (configuration != null)
                    return configuration;
                var root = ConfigurationService.ReadConfiguration("BelneVel.Diagnostics.Configuration");
                if (root == null)
                {
                    TraceSource.TraceEvent(TraceEventType.Error, 0, "Section BelneVel.Diagnostics.Configuration not found.");
                }
                else
                {
                    configuration = root as ConfigurationRoot;
                    if (configuration == null)
                        TraceSource.TraceEvent(TraceEventType.Error, 0, "Configuration BelneVel.Diagnostics.Configuration is of invalid type " + root.GetType().FullName + ".");
                    else
                        configuration.Validate();
                }
                return configuration;
            }
        }

        /// <summary>
        ///     Gets datasources for the modules.
        /// </summary>
        public IList<ModuleDiagnosticsViewModel> DataSources
        {
            get
            {
                // Never returns null. Before the first update, or when the updater had no data
                // sources, an empty list is returned.
                return dataSources ?? new List<ModuleDiagnosticsViewModel>();
            }
            private set
            {
                if (value == dataSources)
                    return;
                dataSources = value;
                // The selection is cleared before the notifications, so re-reading
                // SelectedDataSource picks the first entry of the new list.
                selectedDataSource = null;
                FirePropertyChanged(nameof(SelectedDataSource));
                FirePropertyChanged(nameof(DataSources));
                // The tree and the controller colour are rebuilt from the new list on every
                // replacement.
                UpdateTreeView();
                UpdateColor();
            }
        }

        /// <summary>
        ///     Gets or sets the error message to be shown in the first place, if no contents
        ///     information is available. <see cref="ErrorResource" />.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            private set
            {
                if (value == errorMessage)
                    return;
                errorMessage = value;
                FirePropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        ///     Gets or sets the name of the resource that contains the error message shown
        ///     in the first place, if no contents information is available. <see
        /// cref="ErrorMessage" />.
        /// </summary>
        public string ErrorResource
        {
            get
            {
                return errorResource;
            }
            set
            {
                if (errorResource == value)
                    return;
                errorResource = value;
                // GetString falls back to the resource name itself when no text is found.
                ErrorMessage = GetString(value);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the item is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (IsExpanded == value)
                    return;
                isExpanded = value;
                FirePropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        ///     Gets the module tree view model.
        /// </summary>
        public DataSourceTreeVM ModuleTreeVm
        {
            get
            {
                return moduleTreeViewModel;
            }
            private set
            {
                if (moduleTreeViewModel == value)
                    return;
                moduleTreeViewModel = value;
                FirePropertyChanged(nameof(ModuleTreeVm));
                // Every new tree also replaces the bound child nodes, so value must not be null.
                TreeNodesChildren = ModuleTreeVm.ChildNodes;
            }
        }
        
        /// <summary>
        ///     Gets the selected module.
        /// </summary>
        public virtual DiagnosticsMonitor.IDataSourceDescription SelectedDataSource
        {
            get
            {
                // With nothing selected, the first module becomes the selection. An empty list
                // leaves it null.
                return selectedDataSource ?? (selectedDataSource = DataSources?.FirstOrDefault());
            }
            set
            {
                if (selectedDataSource == value)
                    return;
                selectedDataSource = value;
                FirePropertyChanged(nameof(SelectedDataSource));
            }
        }

        /// <summary>
        ///     Gets a trace source, that may be used to write messages related to the view
        ///     model in a unified manner.
        /// </summary>
        public PrettyTraceSource TraceSource { get; private set; }

        /// <summary>
        ///     Gets the tree nodes children.
        /// </summary>
        public List<DataSourceNode> TreeNodesChildren
        {
            get
            {
                return treeNodesChildren;
            }
            private set
            {
                if (treeNodesChildren == value)
                    return;
                treeNodesChildren = value;
                FirePropertyChanged(nameof(TreeNodesChildren));
            }
        }

        /// <summary>
        ///     Gets the backgroundworker periodically updating the data.
        /// </summary>
        public Updater UpdateTask
        {
            get
            {
                return updateTask;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                if (updateTask == value)
                    return;

                // The old updater is detached before it is stopped, so its final property changes
                // are not handled here. Stop only signals, and its worker ends on its own thread.
                if (updateTask != null)
                {
                    updateTask.PropertyChanged -= OnThreadSafeUpdaterPropertyChanged;
                    updateTask.Stop();
                }

                updateTask = value;
                // Start does nothing when the new updater is not Down.
                updateTask.Start();
                updateTask.PropertyChanged += OnThreadSafeUpdaterPropertyChanged;
            }
        }

        internal UnitConverter Converter
        {
            // Built from the configured units on first use. Configuration must be available at
            // that point, otherwise this access throws.
            get { return converter ?? (converter = new UnitConverter(Configuration.Units)); }
        }

        internal virtual UnitSystems UnitSystem => UnitSystems.Metric;

        /// <summary>
        /// Resolved once. If the service is not available, the lookup is repeated on each access.
        /// </summary>
        internal ICredentialProvider CredentialProvider => credentialProvider ?? (credentialProvider = GetService(typeof(ICredentialProvider)) as ICredentialProvider);
        
        /// <remarks>
        ///     In case of an error message given via <see cref="ErrorResource" /> that resource needs to be updated by using <see cref="GetString" />.
        /// </remarks>
        public void ResetUpdater()
        {
            // The restart runs through the state events. OnTaskStateChanged starts the updater
            // again once it is Down, and refreshes the strings once it is running.
            UpdateTask.OnStateChanged += OnTaskStateChanged;
            UpdateTask.Stop();
        }

        /// <inheritdoc />
        public override void Initialize()
        {
            base.Initialize();

            ComponentFramework.Terminating += OnComponentFrameworkOnTerminating;
        }
        
        protected internal virtual void OnModulePropertyChanged(object sender, PropertyChangedEventArgs ea)
        {
            // Only colour changes of a module affect the controller.
            if (ea.PropertyName == nameof(Color))
                UpdateColor();
        }

        /// <summary>
        ///     Set the <see cref="UpdateTask"/> instance variable and
        ///     instantitate the <see cref="TraceSource" /> if necessary
        ///     (e.g child classes can provide a <see cref="TraceSource" /> and call this method).
        /// </summary>
        protected void Init(Updater updater)
        {
            UpdateTask = updater;
            // A trace source already set by a derived class is kept.
            TraceSource = TraceSource ?? TraceSourceFactory.GetSource(GetType().FullName);
        }

        /// <inheritdoc />
        protected override void OnConnected()
        {
            base.OnConnected();

            CultureSwitch.CultureChanged += OnCultureSwitchCultureChanged;

            // Without an updater, one is created and started by Init. Otherwise the current
            // culture is set before Start, which hands it to the new worker thread.
            if (UpdateTask == null)
            {
                var staticConfig = new Updater(this)
                {
                    CurrentUiCulture = CultureSwitch.CurrentCulture
                };

                Init(staticConfig);
            }
            else
            {
                UpdateTask.CurrentUiCulture = CultureSwitch.CurrentCulture;
                UpdateTask.Start();
            }
        }

        /// <inheritdoc />
        protected override void OnDisconnecting()
        {
            base.OnDisconnecting();

            CultureSwitch.CultureChanged -= OnCultureSwitchCultureChanged;

            // Stop only requests shutdown; the worker completes Shutdown on its own thread.
            UpdateTask.Stop();
        }

        /// <summary>
        /// Update the tree view.
        /// </summary>
        protected void UpdateTreeView()
        {
            // The handler is removed from the old tree, so a replaced tree can no longer change
            // the selection.
            if (ModuleTreeVm != null)
                ModuleTreeVm.SelectedItemChanged -= ModuleTreeSelectedItemChanged;
            ModuleTreeVm = new DataSourceTreeVM(DataSources);
            ModuleTreeVm.SelectedItemChanged += ModuleTreeSelectedItemChanged;
        }

        private string GetString(string name)
        {
            // Falls back to the name when the resources, the string table or the entry is missing
            // or empty.
            var value = Resources?.Strings?[name];
            return string.IsNullOrEmpty(value) ? name : value;
        }

        /// <remarks>
        ///     In case of an error message given via <see cref="ErrorResource" /> that resource needs to be updated by using <see cref="GetString" />.
        /// </remarks>
        private void InitializeCultureDependentStrings()
        {
            // This is reached from state events raised on the updater's worker thread, so the work
            // is moved to the UI thread at ContextIdle priority.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Action action = InitializeCultureDependentStrings;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, action);
                return;
            }

            ErrorMessage = errorResource != null ? GetString(errorResource) : string.Empty;

            foreach (var module in DataSources)
            {
                module.InitializeCultureDependentStrings();
            }
        }

        private void ModuleTreeSelectedItemChanged(object sender, DataSourceNode dataSourceNode)
        {
            SelectedDataSource = dataSourceNode.WrappedModuleDiagnosticsVM;
        }

        private void OnComponentFrameworkOnTerminating(object sender, CancelEventArgs e)
        {
            // Unsubscribes first so the handler runs only once. UpdateTask is null if no
            // connection was ever made.
            ComponentFramework.Terminating -= OnComponentFrameworkOnTerminating;

            UpdateTask?.Stop();
        }

        /// <summary>
        ///     On culture changed.
        /// </summary>
        private void OnCultureSwitchCultureChanged(object sender, CultureChangedEventArgs eventArgs)
        {
            ResetUpdater();
        }

        /// <summary>
        ///     On state changed.
        /// </summary>
        /// <remarks>
        ///     Only in case that the diagnostics contain no contents (no modules) the message specified under <see
        /// cref="ErrorResource" />  needs to be updated by using <see cref="GetString" />.
        /// </remarks>
        private void OnTaskStateChanged(object sender, StateChangedEventArgs e)
        {
            // Down: restart with the current culture and stay subscribed. Running: unsubscribe so
            // later state changes do not restart the updater, then refresh the strings.
            switch (e.NewState)
            {
                case State.Down:
                    UpdateTask.CurrentUiCulture = CultureSwitch.CurrentCulture;
                    UpdateTask.Start();
                    break;
                case State.Running:
                    UpdateTask.OnStateChanged -= OnTaskStateChanged;
                    InitializeCultureDependentStrings();
                    break;
            }
        }

        private void OnThreadSafeUpdaterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The updater raises PropertyChanged on its own thread, so handling is queued on the
            // UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action<object, PropertyChangedEventArgs>(OnUpdaterPropertyChanged), DispatcherPriority.ContextIdle, new[] { sender, e });
        }

        private void OnUpdaterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each update wraps the data sources in new module view models. A new list always
            // passes the setter's change check. A null list from the updater shows as an empty
            // one.
            if (e.PropertyName == nameof(Updater.DataSources))
                DataSources = UpdateTask.DataSources?.Select(dataSource => new ModuleDiagnosticsViewModel(this, dataSource)).ToList();
        }

        /// <summary>
        ///     Updates the color of the controller.
        /// </summary>
        /// <remarks>
        ///     Black:  no module given
        ///     Green:  at least one module present and no module has warning or faults
        ///     Gold:   warning in at least one module
        ///     Red:    fault in at least one module
        /// </remarks>
        private void UpdateColor()
        {
            // Example: Green, Gold, Green gives Gold. Gold, Red gives Red, returned at the first
            // Red. No modules, including no list yet, gives Black, because DataSources never
            // returns null.
            var modules = DataSources;
            var result = (modules != null && modules.Count == 0) ? Colors.Black : Colors.Green;

            if (modules != null)
                foreach (var module in modules)
                {
                    var colormodule = module.Color;
                    if (colormodule.Equals(Colors.Red))
                    {
                        Color = Colors.Red;
                        return;
                    }
                    if (colormodule.Equals(Colors.Gold))
                        result = Colors.Gold;
                }
            Color = result;
        }
    }
}
