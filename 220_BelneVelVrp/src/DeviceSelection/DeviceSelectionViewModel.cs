/*
 * Backs a device selection screen in which the user builds an ordered list of selected devices,
 * either by picking devices found by a network watcher or by typing an IP address or host name. On
 * connect, the selected list and its groups are loaded from an IDeviceRepository and a
 * DeviceWatcher starts probing. Watcher events and DNS replies arrive on other threads and are
 * passed through the dispatcher captured at construction, so both device lists and all input state
 * are only changed on that thread. Entries move between the discovered and selected lists as
 * devices are added or removed. ConfirmChanges writes the selected order back to the repository.
 */
namespace BelneVel.Vrp.DeviceSelection
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text.RegularExpressions;
    using System.Windows.Threading;
    using Syritia.Components;
    using BelneVel.Common.Attributes;
    using BelneVel.Common.ResourceAccess;
    using BelneVel.Common.Tracing;
    using BelneVel.Common.ViewModel;
    using BelneVel.Vrp.Base;
    using BelneVel.Vrp.Interfaces;
    using BelneVel.OnlineServicesFacade;
    using BelneVel.Contracts.Discovery;

    [UsesAutoNotify]
    public class DeviceSelectionViewModel : ViewModelBase
    {
        // time for discovery phase in seconds
        private const int probeDurationSeconds = 1;

        /// <summary>
        /// Also handed to every SimpleDeviceEntry through the Trace property, so entries log to the
        /// same source.
        /// </summary>
        private readonly PrettyTraceSource trace = TraceSourceFactory.GetSource("DeviceSelection");

        /// <summary>
        /// Captured from the constructing thread; OnSyncDevicesChanged and OnSyncHostEntryReceived
        /// call VerifyAccess against it, so the view model must be created on the thread that owns
        /// the bound lists.
        /// </summary>
        private readonly Dispatcher dispatcher;

        /// <summary>
        /// Devices reported by the watcher that are not in the selected list; removed devices are
        /// moved back here by RawRemoveDevice.
        /// </summary>
        private readonly DeviceEntryCollection<SimpleDeviceEntry> discoveredDevices =
            new DeviceEntryCollection<SimpleDeviceEntry>();

        /// <summary>
        /// The ordered list that ConfirmChanges writes to the repository; its order is changed by
        /// AddDevice and MoveSelectedDevice.
        /// </summary>
        private readonly DeviceEntryCollection<SimpleDeviceEntry> selectedDevices =
            new DeviceEntryCollection<SimpleDeviceEntry>();

        /// <summary>
        /// Rebuilt on every connect and set to null on disconnect, so group members may only be
        /// used while connected.
        /// </summary>
        private DeviceGroupCollection groupCollection;

        private DeviceWatcher deviceWatcher;

        /// <summary>
        /// Fetched once from the service provider on the first connect and cleared on disconnect,
        /// so a later connect fetches it again.
        /// </summary>
        private IDeviceRepository repository;

        private DeviceSelectionMode selectionMode = DeviceSelectionMode.Discovery;

        private bool filterSuitableDevices = true;

        private SimpleDeviceEntry discoveredDevice;

        private SimpleDeviceEntry selectedDevice;

        // ********************************

        private string manualAddressInput = string.Empty;

        /// <summary>
        /// Shared by both manual input properties; the last one typed decides the state, and a DNS
        /// reply is only applied while it is still Resolving.
        /// </summary>
        private AddressInputState manualAddressInputState;

        private readonly Regex regexIpLike = new Regex(@"^([0-9]|\.)+$");

        /// <summary>
        /// The host behind the current valid manual input, either built from a parsed address or
        /// returned by DNS; AddDevice turns it into an entry and then clears it.
        /// </summary>
        private IPHostEntry manualInputHost;

        private string manualHostNameInput;

        public DeviceSelectionViewModel()
            : base("DeviceSelection")
        {
            this.dispatcher = Dispatcher.CurrentDispatcher;
        }

        // ********************************

        public DeviceSelectionMode SelectionMode
        {
            get
            {
                return this.selectionMode;
            }

            set
            {
                if (value != this.selectionMode)
                {
                    this.selectionMode = value;
                    this.FirePropertyChanged("SelectionMode");
                }
            }
        }

        public ObservableCollection<SimpleDeviceEntry> DiscoveredDevices
        {
            get { return this.discoveredDevices.Entries; }
        }

        public SimpleDeviceEntry DiscoveredDevice
        {
            get
            {
                return this.discoveredDevice;
            }

            set
            {
                if (value == this.discoveredDevice)
                {
                    return;
                }

                this.discoveredDevice = value;
                this.FirePropertyChanged("DiscoveredDevice");
            }
        }

        public bool FilterSuitableDevices
        {
            get
            {
                return this.filterSuitableDevices;
            }

            set
            {
                if (value == this.filterSuitableDevices)
                {
                    return;
                }

                this.filterSuitableDevices = value;
                // Clearing the pick makes CanAddDevice false in Discovery mode until the user
                // picks again after the filter flips.
                this.DiscoveredDevice = null;
                this.FirePropertyChanged("FilterSuitableDevices");
            }
        }

        public string ManualAddressInput
        {
            get
            {
                return this.manualAddressInput;
            }

            set
            {
                if (value == this.manualAddressInput)
                {
                    return;
                }

                this.manualAddressInput = value;
                this.FirePropertyChanged("ManualAddressInput");

                // The state set here drives CanAddDevice, the message key and the invalid marker,
                // which is why every branch ends by assigning it.
                if (string.IsNullOrEmpty(this.manualAddressInput))
                {
                    this.ManualAddressInputState = AddressInputState.Empty;
                }
                else if (this.regexIpLike.IsMatch(this.manualAddressInput))
                {
                    IPAddress ia;
                    // A parsed address is wrapped in an IPHostEntry with one address, so later
                    // code handles typed addresses and DNS results the same way.
                    if (IPAddress.TryParse(this.manualAddressInput, out ia))
                    {
                        this.manualInputHost = new IPHostEntry { AddressList = new[] { ia } };
                        this.ManualAddressInputState = AddressInputState.Valid;
                        // Typing the address of a device that is already in the selected list
                        // turns Valid into AlreadySelected right away.
                        this.CheckManualAddressAlreadySelected();
                    }
                    else
                    {
                        this.ManualAddressInputState = AddressInputState.Invalid;
                    }
                }
                else
                {
                    try
                    {
                        this.ManualAddressInputState = AddressInputState.Resolving;
                        // The lookup completes on another thread in OnEndGetHostEntry; the input
                        // text is passed as state so a late reply can be matched against what is
                        // typed now.
                        Dns.BeginGetHostEntry(this.manualAddressInput, this.OnEndGetHostEntry, this.manualAddressInput);
                    }
                    catch (Exception)
                    {
                        // Only exceptions thrown while starting the lookup land here; lookup
                        // failures come back as a null host in OnSyncHostEntryReceived.
                        this.ManualAddressInputState = AddressInputState.Invalid;
                    }
                }
            }
        }

        public string ManualHostNameInput
        {
            get
            {
                return this.manualHostNameInput;
            }

            set
            {
                if (value == this.manualHostNameInput)
                {
                    return;
                }

                this.manualHostNameInput = value;
                this.FirePropertyChanged("ManualHostNameInput");

                // Unlike ManualAddressInput there is no IP check here: every non-empty text,
                // numeric or not, goes through DNS.
                if (string.IsNullOrEmpty(this.manualHostNameInput))
                {
                    this.ManualAddressInputState = AddressInputState.Empty;
                }
                else
                {
                    try
                    {
                        this.ManualAddressInputState = AddressInputState.Resolving;
                        Dns.BeginGetHostEntry(this.manualHostNameInput, this.OnEndGetHostEntry, this.manualHostNameInput);
                    }
                    catch (Exception)
                    {
                        this.ManualAddressInputState = AddressInputState.Invalid;
                    }
                }
            }
        }

        public AddressInputState ManualAddressInputState
        {
            get
            {
                return this.manualAddressInputState;
            }

            // The setter is private because the state follows only from the input text, DNS
            // results and CheckManualAddressAlreadySelected.
            private set
            {
                if (value != this.manualAddressInputState)
                {
                    this.manualAddressInputState = value;
                    this.FirePropertyChanged("ManualAddressInputState");
                }
            }
        }

        [PropertyDependsOn("ManualAddressInputState")]
        public bool IsManualAddressInputValid
        {
            get
            {
                return this.manualAddressInputState == AddressInputState.Valid;
            }
        }

        [PropertyDependsOn("ManualAddressInputState")]
        public bool ShowAddressInputInvalid
        {
            get
            {
                // AlreadySelected is shown as invalid even though the text itself resolved,
                // because such an address can't be added again.
                return this.manualAddressInputState == AddressInputState.Invalid ||
                    this.manualAddressInputState == AddressInputState.AlreadySelected;
            }
        }

        [PropertyDependsOn("ManualAddressInputState")]
        public string InputMessageResourceKey
        {
            get
            {
                // Valid and Empty fall to the default and yield an empty key, which hides the
                // message through ShowInputMessage.
                switch (this.manualAddressInputState)
                {
                    case AddressInputState.Invalid:
                        return "InputMessageInvalid";
                    case AddressInputState.Resolving:
                        return "InputMessageResolving";
                    case AddressInputState.AlreadySelected:
                        return "InputMessageAlreadySelected";
                    default:
                        return string.Empty;
                }
            }
        }

        [PropertyDependsOn("InputMessageResourceKey")]
        public string LocalizedInputMessage
        {
            get
            {
                var key = this.InputMessageResourceKey;
                // The key is looked up only when it is not empty; OnCultureChanged raises this
                // property again so the text follows a language switch.
                return string.IsNullOrEmpty(key) ? string.Empty : this.Resources.Strings[key];
            }
        }

        [PropertyDependsOn("InputMessageResourceKey")]
        public bool ShowInputMessage
        {
            get
            {
                return !string.IsNullOrEmpty(this.InputMessageResourceKey);
            }
        }

        // ********************************

        public ObservableCollection<SimpleDeviceEntry> SelectedDevices
        {
            get { return this.selectedDevices.Entries; }
        }

        public SimpleDeviceEntry SelectedDevice
        {
            get
            {
                return this.selectedDevice;
            }

            set
            {
                if (value == this.selectedDevice)
                {
                    return;
                }

                this.selectedDevice = value;
                this.FirePropertyChanged("SelectedDevice");
            }
        }

        public DeviceGroupCollection GroupCollection
        {
            get { return this.groupCollection; }
        }

        public void RemoveCurrentGroup()
        {
            // If the group can't be removed, nothing happens and no selected device is touched.
            if (!this.groupCollection.CanRemoveCurrentGroup)
            {
                return;
            }

            var oldGroup = this.groupCollection.CurrentGroup;

            // Members are collected from oldGroup before the removal is tried; if
            // TryRemoveCurrentGroup fails, the list is dropped and no device moves.
            var members = new List<SimpleDeviceEntry>();
            foreach (var d in this.SelectedDevices)
            {
                if (oldGroup.ContainsDevice(d))
                {
                    members.Add(d);
                }
            }

            if (!this.groupCollection.TryRemoveCurrentGroup())
            {
                return;
            }

            foreach (var d in members)
            {
                // Each member leaves the selected list through the same path as a single removal,
                // so it returns to the discovered list without a group name.
                this.RawRemoveDevice(d);
            }
        }

        // ********************************

        [PropertyDependsOn("DiscoveredDevice", "SelectionMode", "IsManualAddressInputValid")]
        public bool CanAddDevice
        {
            get
            {
                // In Manual mode only the Valid state counts; an AlreadySelected, Resolving or
                // Invalid input can't be added.
                return this.selectionMode == DeviceSelectionMode.Discovery && this.discoveredDevice != null ||
                    this.selectionMode == DeviceSelectionMode.Manual && this.IsManualAddressInputValid;
            }
        }

        public void AddDevice()
        {
            SimpleDeviceEntry deviceToAdd = null;
            switch (this.selectionMode)
            {
                case DeviceSelectionMode.Discovery:
                    if (this.discoveredDevice != null)
                    {
                        deviceToAdd = this.discoveredDevice;
                    }
                    break;
                case DeviceSelectionMode.Manual:
                    if (this.IsManualAddressInputValid)
                    {
                        // The new entry's mode is Manual, which makes RawRemoveDevice register its
                        // address with the watcher if it is removed later.
                        deviceToAdd = new SimpleDeviceEntry(this, this.manualInputHost);
                        this.manualInputHost = null;
                        // Clearing the text sets the state to Empty, so the final
                        // CheckManualAddressAlreadySelected call returns early for manual adds.
                        this.ManualAddressInput = string.Empty;
                    }
                    break;
            }

            if (deviceToAdd == null)
            {
                return;
            }

            int idx = -1;
            if (this.SelectedDevice != null)
            {
                // The new device goes right after the selected one: with 3 entries and index 1
                // selected, idx becomes 2; with index 2 selected, idx becomes 3, which is not
                // below Count, so -1 is passed, the same value OnConnected uses for every entry.
                idx = this.SelectedDevices.IndexOf(this.SelectedDevice) + 1;
                if (idx >= this.SelectedDevices.Count)
                {
                    idx = -1;
                }
            }

            if (this.groupCollection.CurrentGroup != null)
            {
                // An added device joins the current group, if there is one; RawRemoveDevice clears
                // the group name again.
                deviceToAdd.GroupName = this.groupCollection.CurrentGroup.Name;
            }

            if (this.selectedDevices.TryAdd(deviceToAdd, idx))
            {
                this.SelectedDevice = deviceToAdd;
                // Querying starts only once TryAdd has accepted the entry; a rejected entry is
                // dropped without a query.
                deviceToAdd.StartQueryBasicInfos();

                // remove from discoveredDevices if needed
                if (this.discoveredDevices.TryRemove(deviceToAdd))
                {
                    this.DiscoveredDevice = null;
                }
            }
            // Runs even when TryAdd fails, so a Discovery add of an address the user has also
            // typed turns that input into AlreadySelected.
            this.CheckManualAddressAlreadySelected();
        }

        [PropertyDependsOn("SelectedDevice")]
        public bool CanRemoveDevice
        {
            get
            {
                return this.selectedDevice != null;
            }
        }

        [PropertyDependsOn("SelectedDevice")]
        public bool CanMoveDeviceUp
        {
            get
            {
                // Up and down are judged by the entry's current index; index 0 can't move up and
                // the last index can't move down.
                return this.selectedDevice != null && this.SelectedDevices.IndexOf(this.selectedDevice) > 0;
            }
        }

        [PropertyDependsOn("SelectedDevice")]
        public bool CanMoveDeviceDown
        {
            get
            {
                return this.selectedDevice != null && this.SelectedDevices.IndexOf(this.selectedDevice) < (this.SelectedDevices.Count - 1);
            }
        }

        public void RemoveDevice()
        {
            if (this.selectedDevice != null)
            {
                this.RawRemoveDevice(this.selectedDevice);
            }
        }

        public void MoveSelectedDevice(SimpleDeviceEntry source, SimpleDeviceEntry target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Swaps the two entries. Example: [A,B,C,D] with source B and target D: removing B
            // gives [A,C,D], D is found at 2, D is removed and B inserted at 2, giving [A,C,B],
            // then D is inserted at 1, giving [A,D,C,B].
            var idxSource = this.SelectedDevices.IndexOf(source);
            if (idxSource < 0)
            {
                throw new ArgumentException("source not in collection");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The selection is cleared before the list changes and set to source at the end, so
            // bindings see a change even when source was already selected.
            this.SelectedDevice = null;
            this.SelectedDevices.RemoveAt(idxSource);
            var idxTarget = this.SelectedDevices.IndexOf(target);
            if (idxTarget < 0)
            {
                // Source is put back at its old index before throwing, so a target that isn't in
                // the list, or equal to source, leaves the order as it was.
                this.SelectedDevices.Insert(idxSource, source);
                throw new ArgumentException("target not in collection");
            }

            this.SelectedDevices.RemoveAt(idxTarget);
            this.SelectedDevices.Insert(idxTarget, source);
            this.SelectedDevices.Insert(idxSource, target);
            this.SelectedDevice = source;
            this.FirePropertyChanged("CanMoveDeviceUp", "CanMoveDeviceDown");
        }

        // ********************************

        public void ConfirmChanges()
        {
            // Writes a snapshot of the current order; the repository must be set, so this may only
            // be called while connected.
            this.repository.Devices = this.SelectedDevices.ToArray();
        }

        // ********************************

        internal Version MinimalReleaseVersion
        {
            get
            {
                // While disconnected an empty Version is returned, which SimpleDeviceEntry
                // receives through its own MinimalReleaseVersion.
                return this.IsConnected ? this.repository.MinimalReleaseVersion : new Version();
            }
        }

        // ********************************

        internal PrettyTraceSource Trace
        {
            get { return this.trace; }
        }

        // ********************************

        protected override void OnConnected()
        {
            base.OnConnected();

            if (this.repository == null)
            {
                // The service must exist; without it connecting fails with
                // ServiceNotFoundException.
                this.repository = (IDeviceRepository)this.GetService(typeof(IDeviceRepository));
                if (this.repository == null)
                {
                    throw new ServiceNotFoundException("IDeviceRepository");
                }
            }

            this.groupCollection = new DeviceGroupCollection(this.repository.MaxDeviceGroups);

            this.selectedDevices.Clear();
            // A copy of the stored devices is taken once and used both to fill the selected list
            // and to build the groups, so both see the same set.
            var currentDeviceConfig = this.repository.Devices.ToArray();
            foreach (var device in currentDeviceConfig)
            {
                // Each stored device is wrapped in an entry of mode Unknown, whose constructor
                // starts querying basic infos at once.
                this.selectedDevices.TryAdd(new SimpleDeviceEntry(this, device), -1);
            }
            this.groupCollection.BuildFromDevices(currentDeviceConfig);


            //setup DeviceWatcher
            this.deviceWatcher = new DeviceWatcher(DeviceFilter.All);
            this.deviceWatcher.DevicesChangedEvent += this.OnDevicesChanged;
            this.deviceWatcher.ProbeDuration = probeDurationSeconds;
            // Probing starts only after the handler and duration are set, so the first events
            // already reach OnDevicesChanged.
            this.deviceWatcher.Reset();

            // change state on label change (needed for changing the localized message info)
            CultureSwitch.CultureChanged += this.OnCultureChanged;
        }

        protected override void OnDisconnecting()
        {
            CultureSwitch.CultureChanged -= this.OnCultureChanged;
            // Both lists are emptied and the manual input reset before the watcher goes away, so
            // nothing stale remains for the next connect.
            this.discoveredDevices.Clear();
            this.selectedDevices.Clear();
            // Setting the state to Empty here, and IsConnected turning false, both make any DNS
            // reply still in flight be ignored by OnSyncHostEntryReceived.
            this.ManualAddressInput = string.Empty;

            if (this.deviceWatcher != null)
            {
                this.deviceWatcher.DevicesChangedEvent -= this.OnDevicesChanged;
                this.deviceWatcher.Dispose();
                this.deviceWatcher = null;
            }

            this.groupCollection = null;
            this.repository = null;

            base.OnDisconnecting();
        }

        // ********************************

        private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            // Watcher events arrive on its own thread; the lists are only changed after this hop
            // to the dispatcher thread.
            this.dispatcher.BeginInvoke(new Action<DevicesChangedEventArgs>(this.OnSyncDevicesChanged), e);
        }

        private void OnSyncDevicesChanged(DevicesChangedEventArgs e)
        {
            this.dispatcher.VerifyAccess();

            // Stays IPAddress.Any when the event carries no device, as for Clear; an event whose
            // device address doesn't parse is logged and dropped before the switch.
            IPAddress dupIpAddr = IPAddress.Any;
            if(e.Device != null && !IPAddress.TryParse(e.Device.BaseAddress, out dupIpAddr))
            {
                this.trace.WriteLine(TraceEventType.Warning, "Cannot not parse IPAddress \"{0}\" of discovered device (ChangeType={1})", e.Device.BaseAddress, e.ChangeType);
                return;
            }

            switch (e.ChangeType)
            {
                case RepositoryChangeType.Clear:
                    this.discoveredDevices.Clear();
                    break;
                case RepositoryChangeType.ProbingDoneChange:
                    this.trace.WriteLine("DeviceSelection: Probing has finished.");
                    break;
                case RepositoryChangeType.NewDevice:
                    // A device that is already selected is not added to the discovered list again;
                    // only its online flag is set.
                    SimpleDeviceEntry alreadySelectedNewDevice = this.selectedDevices.GetByAddress(dupIpAddr);
                    if (alreadySelectedNewDevice == null)
                    {
                        alreadySelectedNewDevice = new SimpleDeviceEntry(this, dupIpAddr);
                        alreadySelectedNewDevice.SetDeviceInfo(e.Device);
                        this.discoveredDevices.TryAdd(alreadySelectedNewDevice, -1);
                    }
                    alreadySelectedNewDevice.IsOnline = true;
                    break;
                case RepositoryChangeType.RemoveDevice:
                    // A vanished device is removed from the discovered list; if it is not there, a
                    // matching selected entry stays in the list but is marked offline.
                    if (!this.discoveredDevices.TryRemoveByAddress(dupIpAddr))
                    {
                        SimpleDeviceEntry oldSelectedDevice = this.selectedDevices.GetByAddress(dupIpAddr);
                        if (oldSelectedDevice != null)
                        {
                            oldSelectedDevice.IsOnline = false;
                        }
                    }
                    break;
                case RepositoryChangeType.ContentChange:
                    // The discovered list is searched first, then the selected list; a change for
                    // an unknown address is ignored.
                    SimpleDeviceEntry changedDevice = this.discoveredDevices.GetByAddress(dupIpAddr)
                        ?? this.selectedDevices.GetByAddress(dupIpAddr);
                    if (changedDevice != null)
                    {
                        changedDevice.SetDeviceInfo(e.Device);
                        changedDevice.IsOnline = true;
                    }
                    break;
                default:
                    this.trace.WriteLine(TraceEventType.Error, "DeviceSelectionViewModel.OnSyncDevicesChanged: Unhandled ChangeType \"{0}\"!", e.ChangeType);
                    break;
            }
        }

        private void OnEndGetHostEntry(IAsyncResult ar)
        {
            IPHostEntry entry = null;
            string input = (string)ar.AsyncState;
            try
            {
                // A failed lookup throws SocketException, which leaves entry null so the
                // dispatcher side sets Invalid.
                entry = Dns.EndGetHostEntry(ar);
            }
            catch (SocketException)
            {
            }
            this.dispatcher.BeginInvoke(new Action<IPHostEntry, string>(this.OnSyncHostEntryReceived), entry, input);
        }

        private void OnSyncHostEntryReceived(IPHostEntry host, string input)
        {
            this.dispatcher.VerifyAccess();
            // Replies are dropped when disconnected, when the text was edited since (for example
            // "srv" resolving after the user typed "srv1"), or when the state is no longer
            // Resolving.
            if (!this.IsConnected ||
                (input != this.manualAddressInput && input != this.manualHostNameInput) ||
                this.manualAddressInputState != AddressInputState.Resolving)
            {
                return;
            }

            this.manualInputHost = host;
            if (this.manualInputHost != null)
            {
                this.ManualAddressInputState = AddressInputState.Valid;
                this.CheckManualAddressAlreadySelected();
            }
            else
            {
                this.ManualAddressInputState = AddressInputState.Invalid;
            }
            this.trace.WriteLine(TraceEventType.Verbose, "Resolving \"{0}\" completed, State=\"{1}\"", input, this.manualAddressInputState);
        }

        private void OnCultureChanged(object sender, CultureChangedEventArgs e)
        {
            this.FirePropertyChanged("LocalizedInputMessage");
        }

        private void RawRemoveDevice(SimpleDeviceEntry device)
        {
            if (!this.selectedDevices.TryRemove(device))
            {
                return;
            }

            device.GroupName = null;
            this.SelectedDevice = null;
            // The entry goes back to the discovered list; in Discovery mode it is picked again, so
            // it can be re-added at once.
            if (this.discoveredDevices.TryAdd(device, -1))
            {
                if (this.selectionMode == DeviceSelectionMode.Discovery)
                {
                    this.DiscoveredDevice = device;
                }

                // only need to monitor non-discovered devices
                if (device.InputMode != DeviceSelectionMode.Discovery)
                {
                    this.deviceWatcher.AddMonitoringAddress(device.BaseAddress.ToString());
                }
            }
            // Removing a device can free its address, so an AlreadySelected manual input becomes
            // Valid again.
            this.CheckManualAddressAlreadySelected();
        }

        private void CheckManualAddressAlreadySelected()
        {
            // Only a resolved input has a host to compare; in any other state the method does
            // nothing.
            if (this.ManualAddressInputState != AddressInputState.Valid &&
                this.ManualAddressInputState != AddressInputState.AlreadySelected)
            {
                return;
            }

            // Only the first address of the resolved host is compared with the selected list.
            this.ManualAddressInputState = this.selectedDevices.Contains(this.manualInputHost.AddressList[0])
                ? AddressInputState.AlreadySelected
                : AddressInputState.Valid;
        }
    }
}
