/*
 * Base view model for a device in the topology editor, holding its ports, station name, online
 * state and alarms. Derived classes add ports through AddPort into a private ObservableCollection
 * that AvailablePorts wraps. The collection's change handler subscribes to each added port, raises
 * PortsChanged and refreshes IsVisible, and port property changes roll up into IsValid,
 * IsOutOfSync and IsOnline. GoOnlineAsync reads the device's online data through a proxy, links
 * ports to their online partners and takes the alarms. AlarmsRefresh later updates those alarms
 * through the same proxy, and GoOffline clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BelneVel.Controls.TreeList;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device
{
    public abstract class DeviceViewModel<T> : NotifyPropertyChanged, IDeviceViewModel<T>
        where T : IDevicePortViewModel, IComparable<T>
    {
        #region Fields

        /// <summary>
        /// The only store of ports; adds and removes must go through it so the CollectionChanged
        /// handler keeps subscriptions, PortsChanged and IsVisible in step.
        /// </summary>
        private readonly ObservableCollection<T> availablePortsCollection;
        private ICollection<ITopologyAlarm> alarms;
        /// <summary>
        /// Last data read by GoOnlineAsync; AlarmsRefresh reuses it and GetIpAddress reads its IP.
        /// GoOffline does not reset it.
        /// </summary>
        private IDeviceResponseData deviceResponseData;
        private bool isOnline;
        /// <summary>
        /// Last IsVisible value announced, so CheckIsVisibleChanged raises a notification only when
        /// the computed value flips.
        /// </summary>
        private bool isVisible;
        private ITopologyNameOfStation stationName;
        private ITopologyEditorViewModel topologyEditorViewModel;

        #endregion Fields

        #region Abstract

        public abstract bool IsRemoveableDevice { get; }

        #endregion Abstract

        #region Constructor

        protected DeviceViewModel(ITopologyServices topologyServices,
                                  ITopologyNameOfStation stationName,
                                  ITopologyEditorViewModel topologyEditorViewModel,
                                  INamedDeviceDtm deviceDtm)
        {
            TopologyServices = topologyServices;
            StationName = stationName;
            TopologyEditorViewModel = topologyEditorViewModel;
            DeviceDtm = deviceDtm;

            // Optional; with no editor view model the device never re-raises Alarms on editor
            // changes.
            if (TopologyEditorViewModel != null)
            {
                TopologyEditorViewModel.PropertyChanged += TopologyEditorViewModelPropertyChanged;
            }

            // The handler is attached before any port exists, so every port added later gets its
            // PropertyChanged subscription.
            availablePortsCollection = new ObservableCollection<T>();
            availablePortsCollection.CollectionChanged += OnAvailablePortsCollectionChanged;
            Alarms = new List<ITopologyAlarm>();
            AvailablePorts = new PortsCollection<T>(availablePortsCollection);
        }

        #endregion Constructor

        #region Events

        public event EventHandler PortsChanged;

        public IEnumerable GetChildren(object parent)
        {
            return AvailablePorts;
        }

        /// <summary>
        /// Ignores parent and answers for this device; DevicesTreeModel calls it with the device
        /// itself.
        /// </summary>
        public bool HasChildren(object parent)
        {
            return AvailablePorts.Any();
        }

        public bool IsOnline
        {
            get { return isOnline; }
            // Private: only GoOnlineAsync, GoOffline and a port gaining an online partner change
            // it.
            private set
            {
                if (isOnline != value)
                {
                    isOnline = value;
                    FirePropertyChanged(() => IsOnline);
                }
            }
        }

        #endregion Events

        #region Properties

        public ITopologyNameOfStation StationName
        {
            get { return stationName; }
            protected set
            {
                // Names with the same DisplayName count as equal, including both null. A new
                // object with the same text is therefore dropped and the old instance kept.
                if (stationName?.DisplayName == value?.DisplayName)
                {
                    return;
                }

                stationName = value;
                // Raised for the nested paths too, so bindings to StationName.Punycode and
                // StationName.DisplayName refresh.
                FirePropertyChanged("StationName.Punycode");
                FirePropertyChanged("StationName.DisplayName");
                FirePropertyChanged(() => StationName);
            }
        }

        public virtual string SystemTag { get; set; }

        public bool IsOutOfSync
        {
            // True if any port's offline partner is out of sync; with no ports it is false.
            get { return AvailablePorts.Any(p => p.PartnerPortOfflineIsOutOfSync); }
        }

        public virtual bool IsValid
        {
            // All on an empty collection is true, so a device with no ports counts as valid.
            get { return AvailablePorts.All(p => p.IsValid); }
        }


        public virtual bool IsAlwaysAvailable
        {
            get { return true; }
        }

        public virtual bool CanConnect(IDeviceViewModelBase deviceToConnect)
        {
            // Rejects only null and the device itself; derived classes narrow this.
            return deviceToConnect != null && deviceToConnect != this;
        }

        public virtual bool CanConnect(IDeviceViewModelBase deviceToConnect, bool forceToConnect)
        {
            // forceToConnect skips every check, including the null and self checks.
            return forceToConnect || CanConnect(deviceToConnect);
        }


        public bool IsVisible
        {
            // A device is visible only while it has at least one port.
            get { return AvailablePorts.Any(); }
        }

        public virtual void GoOffline()
        {
            // Clears each port's online partner, drops the proxy and empties Alarms.
            // deviceResponseData stays, but AlarmsRefresh returns false while the proxy is null.
            AvailablePorts.ToList().ForEach(p => p.PartnerPortOnline = null);

            DeviceOnlineProxy = null;
            Alarms.Clear();
            IsOnline = false;
        }

        public async Task GoOnlineAsync(IDeviceOnlineProxy deviceOnlineProxy)
        {
            DeviceOnlineProxy = deviceOnlineProxy;
            // ConfigureAwait(false) lets the rest run on a thread-pool thread, which is why
            // ProcessOnlinePortsData marshals port updates through DispatcherInvoker.
            deviceResponseData = await deviceOnlineProxy.ReadDeviceOnlineDataAsync().ConfigureAwait(false);

            ProcessDeviceOnlineData();


            // Becomes true even when the read returned null and nothing was processed; an
            // exception from the read leaves it unchanged.
            IsOnline = true;
        }


        /// <summary>
        /// Works only between GoOnlineAsync and GoOffline and reuses the stored response data. Any
        /// exception, including one wrapped by Wait in an AggregateException, turns into false.
        /// </summary>
        public virtual bool AlarmsRefresh()
        {
            if (DeviceOnlineProxy == null)
            {
                return false;
            }

            try
            {
                return AlarmsUpdate(deviceResponseData);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion Properties

        #region IDeviceViewModel<T> Member

        public IDeviceOnlineProxy DeviceOnlineProxy { get; private set; }

        public ICollection<ITopologyAlarm> Alarms
        {
            get { return alarms; }
            private set
            {
                alarms = value;
                FirePropertyChanged(() => Alarms);
            }
        }

        public virtual string DisplayStationName
        {
            get { return StationName?.DisplayName; }
            set
            {
                // An empty or null value leaves StationName as it is, but the notification is
                // still raised so a bound editor reads back the current name.
                if (!string.IsNullOrEmpty(value))
                {
                    // Goes through the StationName setter, so text equal to the current
                    // DisplayName changes nothing.
                    StationName = TopologyServices.ElementFactory.CreateNameOfStation(value);
                }

                FirePropertyChanged(() => DisplayStationName);
            }
        }

        public INamedDeviceDtm DeviceDtm { get; }

        /// <summary>
        /// Explicit implementation exposing the same PortsCollection through the interface type.
        /// </summary>
        IPortsCollection<T> IDeviceViewModel<T>.AvailablePorts
        {
            get { return AvailablePorts; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDeviceViewModel<T> Member

        #region Implementation

        public PortsCollection<T> AvailablePorts { get; }

        public ITopologyEditorViewModel TopologyEditorViewModel
        {
            get { return topologyEditorViewModel; }
            set
            {
                topologyEditorViewModel = value;
                FirePropertyChanged(() => TopologyEditorViewModel);
            }
        }

        public ITopologyServices TopologyServices { get; }

        public void FindAndRemovePort(T portToRemove)
        {
            // Matches by FullName and removes the stored instance. Remove compares by equality,
            // and the argument may be a separate object, as
            // VirtualDeviceViewModel.RemoveExistingPort passes.
            T existingPort = availablePortsCollection.FirstOrDefault(x => x.FullName == portToRemove.FullName);
            // For reference-type ports default(T) is null, so this reads as "a match was found".
            if (!Equals(existingPort, default(T)))
            {
                RemovePort(existingPort);
            }
        }

        public void RemovePort(T portToRemove)
        {
            availablePortsCollection.Remove(portToRemove);
        }

        protected void AddPort(T portToAdd)
        {
            // A port whose Name already exists is skipped without notice, so names stay unique
            // within the device.
            if (!availablePortsCollection.Any(x => string.Equals(x.Name, portToAdd.Name)))
            {
                availablePortsCollection.Add(portToAdd);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each port is disposed but stays in the collection.
                AvailablePorts.ForEach(x => x.Dispose());
            }
        }

        protected System.Net.IPAddress GetIpAddress()
        {
            // Null until online data has been read.
            return deviceResponseData?.Ip;
        }

        protected virtual void OnAvailablePortPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            switch (eventArgs.PropertyName)
            {
                case "IsValid":
                    FirePropertyChanged(() => IsValid);
                    break;

                case "PartnerPortOfflineIsOutOfSync":
                    FirePropertyChanged(() => IsOutOfSync);
                    break;

                case "PartnerPortOnline":
                    // A port getting an online partner marks the device online even before
                    // GoOnlineAsync finishes; only GoOffline sets it back.
                    if (!IsOnline)
                    {
                        if (AvailablePorts.Any(p => p.PartnerPortOnline != null))
                        {
                            IsOnline = true;
                        }
                    }

                    break;
            }
        }


        protected virtual void OnAvailablePortsCollectionChanged(object sender,
                                                                 NotifyCollectionChangedEventArgs eventArgs)
        {
            // Handlers are attached only on Add. PortsChanged and the visibility check run for
            // every kind of change, including Remove and Reset.
            if (eventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (IDevicePortViewModel newItem in eventArgs.NewItems.Cast<IDevicePortViewModel>())
                {
                    newItem.PropertyChanged += OnAvailablePortPropertyChanged;
                }
            }

            PortsChanged?.Invoke(this, new System.EventArgs());

            CheckIsVisibleChanged();
        }

        protected virtual void ProcessOnlinePortsData(ICollection<ITopologyPort> onlinePorts)
        {
            // Ports without connections are skipped; for the rest, Connections[0] supplies the
            // partner.
            foreach (ITopologyPort onlinePort in onlinePorts.Where(p => p.Connections.Any()))
            {
                // Online ports are matched to configured ports by comparing Name with PortID.
                T foundPort = AvailablePorts.FirstOrDefault(p => p.Name == onlinePort.PortID);

                if (!Equals(foundPort, default(T)))
                {
                    var partnerPortOnlineFullName = GetPartnerPortOnlineFullName(onlinePort);

                    // An invalid partner name leaves the port untouched, and a port whose owner is
                    // a virtual device never gets a partner name here.
                    if (TopologyServices.NameValidator.IsPortFullNameValid(partnerPortOnlineFullName) &&
                        !(foundPort.OwnerDevice is VirtualDeviceViewModel))
                    {
                        // Invoke blocks this background thread until the UI thread has set the
                        // property, so bindings update on the thread that owns them.
                        DispatcherInvoker.Invoke(new Action(() =>
                                                            {
                                                                foundPort.PartnerPortOnlineFullName =
                                                                    partnerPortOnlineFullName;
                                                            }));
                    }
                }
            }
        }

        protected void SortPortsBySubslotNumber()
        {
            // Orders ports by T's IComparable<T>, then raises PortsChanged explicitly.
            availablePortsCollection.Sort();
            PortsChanged?.Invoke(this, new System.EventArgs());
        }

        #endregion Implementation

        #region Methods

        private bool AlarmsUpdate(IDeviceResponseData responseData)
        {
            if (IsOnline && responseData != null)
            {
                // Blocks the caller until the proxy has updated the alarms in responseData, then
                // publishes that collection.
                DeviceOnlineProxy.UpdateAlarmsAsync(responseData).Wait();
                Alarms = responseData.Alarms;

                return true;
            }

            return false;
        }

        private void CheckIsVisibleChanged()
        {
            if (isVisible != IsVisible)
            {
                isVisible = IsVisible;
                FirePropertyChanged(() => IsVisible);
            }
        }

        private string GetPartnerPortOnlineFullName(ITopologyPort onlinePortData)
        {
            // Tries two layouts of the first connection. The first is the station display name
            // plus PortID. If that is not a valid full name, PortID is split on dots as
            // "port.station": "port-001.dev-a" gives ToPortFullName("dev-a", "port-001"). Segments
            // past the second are ignored, and an empty string means neither form was valid.
            ITopologyNameOfStation nameOfStation = onlinePortData.Connections[0].TopologyNameOfStation;
            string portName = onlinePortData.Connections[0].PortID;

            string portOnlineFullName = TopologyServices.PortNameTransformer.ToPortFullName(nameOfStation.DisplayName,
                                                                                            portName);
            if (TopologyServices.NameValidator.IsPortFullNameValid(portOnlineFullName))
            {
                return portOnlineFullName;
            }

            string[] splittedPortNames = onlinePortData.Connections[0].PortID.Split(new[]
                                                                                    {
                                                                                        '.'
                                                                                    },
                                                                                    StringSplitOptions
                                                                                        .RemoveEmptyEntries);

            if (splittedPortNames.Count() >= 2)
            {
                portOnlineFullName = TopologyServices.PortNameTransformer.ToPortFullName(splittedPortNames[1],
                                                                                         splittedPortNames[0]);
                if (TopologyServices.NameValidator.IsPortFullNameValid(portOnlineFullName))
                {
                    return portOnlineFullName;
                }
            }


            return string.Empty;
        }


        private void ProcessDeviceOnlineData()
        {
            // Null data leaves ports and alarms untouched.
            if (deviceResponseData != null)
            {
                ProcessOnlinePortsData(deviceResponseData.Ports);
                // Alarms now refers to the response's own collection, so GoOffline's Clear empties
                // that collection.
                Alarms = deviceResponseData.Alarms;
            }
        }

        private void TopologyEditorViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any editor property change re-raises Alarms so its bindings re-evaluate.
            FirePropertyChanged("Alarms");
        }

        #endregion Methods
    }
}
