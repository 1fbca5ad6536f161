namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Contracts.DeviceInfoService;
    using Contracts.Discovery;
    using KrcOnline.ViewModel;
    using Online;

    /// <summary>
    /// The view model of the system info editor: one line per controller the device watcher knows,
    /// kept up to date while the watcher reports changes.
    /// </summary>
    public class SystemInfoEditorViewModel : ViewModelBase
    {
        private readonly IDeviceWatcher deviceWatcher;
        private ControllerSystemInfoLine selectedLine;
        private string sortField;
        private ListSortDirection sortDirection;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInfoEditorViewModel"/> class.
        /// </summary>
        /// <param name="component">The online component (the editor's service provider).</param>
        public SystemInfoEditorViewModel(KrcOnlineComponent component)
            : base(null)
        {
            this.ServiceProvider = component;
            this.LinesCollection = new ObservableKeyedLinesCollection();
            this.deviceWatcher = (component as IServiceProvider)?.GetService(typeof(IOnlineDevices)) is IOnlineDevices devices ? devices.AllDeviceWatcher : null;
            if (this.deviceWatcher != null)
            {
                this.deviceWatcher.DevicesChangedEvent += this.OnDevicesChanged;
                this.Refresh();
            }
        }

        /// <summary>Gets the lines, one per controller.</summary>
        public ObservableKeyedLinesCollection LinesCollection { get; }

        /// <summary>Gets the line selected in the list.</summary>
        public ControllerSystemInfoLine SelectedLine
        {
            get
            {
                return this.selectedLine;
            }

            private set
            {
                this.selectedLine = value;
                this.OnPropertyChanged(nameof(this.SelectedLine));
            }
        }

        /// <summary>Gets the service provider of the editor.</summary>
        public IServiceProvider ServiceProvider { get; }

        /// <summary>
        /// Sorts the lines by a property of their device info.
        /// </summary>
        /// <param name="field">The property name of <see cref="FullDeviceInfo"/>.</param>
        /// <param name="direction">The sort direction.</param>
        public void SetSortRule(string field, ListSortDirection direction)
        {
            this.sortField = field;
            this.sortDirection = direction;
            this.Sort();
        }

        /// <summary>Selects a line.</summary>
        public void UpdateSelectedLine(ControllerSystemInfoLine line)
        {
            this.SelectedLine = line;
        }

        /// <summary>Reads the lines again from the device watcher.</summary>
        public void Refresh()
        {
            var devices = this.deviceWatcher.GetAllDevices();
            foreach (var line in this.LinesCollection.Where(l => devices.All(d => d.Id != l.DeviceInfo.Id)).ToList())
            {
                this.LinesCollection.Remove(line);
            }

            foreach (var device in devices.Where(d => this.LinesCollection.All(l => l.DeviceInfo.Id != d.Id)))
            {
                this.LinesCollection.Add(new ControllerSystemInfoLine(this, device));
            }

            this.Sort();
        }

        /// <summary>Stops following the device watcher.</summary>
        protected override void OnDispose()
        {
            if (this.deviceWatcher != null)
            {
                this.deviceWatcher.DevicesChangedEvent -= this.OnDevicesChanged;
            }

            base.OnDispose();
        }

        private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(this.Refresh));
                return;
            }

            this.Refresh();
        }

        private void Sort()
        {
            var property = this.sortField == null ? null : typeof(FullDeviceInfo).GetProperty(this.sortField);
            if (property == null)
            {
                return;
            }

            var ordered = this.sortDirection == ListSortDirection.Ascending
                ? this.LinesCollection.OrderBy(l => property.GetValue(l.DeviceInfo, null)?.ToString()).ToList()
                : this.LinesCollection.OrderByDescending(l => property.GetValue(l.DeviceInfo, null)?.ToString()).ToList();
            for (var i = 0; i < ordered.Count; i++)
            {
                var index = this.LinesCollection.IndexOf(ordered[i]);
                if (index != i)
                {
                    this.LinesCollection.Move(index, i);
                }
            }
        }
    }
}
