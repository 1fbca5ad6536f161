/*
 * Keeps partner links between device ports consistent across a device catalog. The constructor
 * subscribes to catalog add and remove events, to each visible device's port collection and to
 * each port's PropertyChanged, then replays existing offline partner names. A changed partner name
 * is resolved to a real or virtual port and set as the partner. A changed partner port reconciles
 * the links on the other ports and raises PortsConnected or PortsDisconnected. A changed FullName,
 * added device or added port swaps virtual partners for real ports with the same name. Subclasses
 * decide which properties mean "partner" and how partners are read, set, connected and
 * disconnected.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology.ConnectionsSynchronizer
{
    public abstract class PortConnectionsSynchronizer : IPortConnectionsSynchronizer, INotifyPortsConnectionChanged, IDisposable
    {
        /// <summary>
        /// Both port sequences are kept as the catalog hands them out and are enumerated again on
        /// every query. The visible set drives synchronization, while the full set is searched for
        /// existing connections.
        /// </summary>
        private readonly IEnumerable<IDevicePortViewModel> _allDevicePorts;
        private readonly IDeviceViewModelsCatalog _devicesCatalog;
        private readonly ITopologyServices _topologyServices;
        private readonly IEnumerable<IDevicePortViewModel> _visibleDevicePorts;

        protected PortConnectionsSynchronizer(ITopologyServices topologyServices, IDeviceViewModelsCatalog devicesCatalog)
        {
            _topologyServices = topologyServices;
            _devicesCatalog = devicesCatalog;
            SubscribeToDeviceCatalog();
            _visibleDevicePorts = devicesCatalog.VisibleDevicePorts;
            _allDevicePorts = devicesCatalog.AllAvailableDevicePorts;

            // Partner connections are replayed last, after the fields and subscriptions exist.
            // This replay calls the abstract members from within this constructor, before any
            // derived constructor body has run.
            SubscribeToDeviceViewModelsChanges(devicesCatalog.VisibleDevices);
            InitializePartnerConnections();
        }

        public event EventHandler<PortsConnectionChangedEventArgs> PortsConnected;

        public event EventHandler<PortsConnectionChangedEventArgs> PortsDisconnected;

        protected abstract string PartnerPortFullNamePropertyName { get; }

        protected abstract string PartnerPortPropertyName { get; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void InitializePartnerConnections()
        {
            //to get initial partner connections in offline project we need to trigger corresponding OnDevicePortPropertyChanged() methods
            foreach (var port in _visibleDevicePorts.Where(p => !string.IsNullOrEmpty(p.PartnerPortOfflineFullName)).ToList())
            {
                var args = new PropertyChangedEventArgs("PartnerPortOfflineFullName");
                OnDevicePortPropertyChanged(port, args);
            }
        }

        public void SubscribeToDeviceCatalog()
        {
            // Each call adds the handlers again, and the constructor already calls this once, so a
            // second call without unsubscribing would handle each catalog event twice.
            _devicesCatalog.DeviceAdded += OnDeviceViewModelAddedToCatalog;
            _devicesCatalog.DeviceRemoved += OnDeviceViewModelRemovedFromCatalog;
        }

        public void UnSubscribeFromDeviceCatalog()
        {
            _devicesCatalog.DeviceAdded -= OnDeviceViewModelAddedToCatalog;
            _devicesCatalog.DeviceRemoved -= OnDeviceViewModelRemovedFromCatalog;
        }

        protected void ConnectPortsDirectly(IDevicePortViewModel portToUpdate, IDevicePortViewModel portToConnect)
        {
            SetPartnerPort(portToUpdate, portToConnect);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the catalog handlers are detached here; handlers on port collections and on
            // ports stay attached.
            if (disposing)
                UnSubscribeFromDeviceCatalog();
        }

        protected abstract ICollection<IDevicePortViewModel> GetConnectedPorts(IDevicePortViewModel devicePort);

        protected IDevicePortViewModel FindPortByItsPartner(IPortViewModel partnerPort)
        {
            // Searches the ports of all devices for the first one whose partner, as the subclass
            // reports it, is this exact instance (reference comparison). Returns null if none
            // matches.
            return _allDevicePorts.FirstOrDefault(vp => GetPartnerPort(vp) == partnerPort);
        }

        protected abstract IPortViewModel GetPartnerPort(IDevicePortViewModel devicePort);

        protected abstract string GetPartnerPortFullName(IDevicePortViewModel devicePort);

        protected virtual VirtualPortViewModel GetOrCreateVirtualPort(ITopologyNameOfStation nameOfStation,
            string portName)
        {
            // An existing virtual device for the station is reused before a new one is created,
            // and the same applies to the port. Repeated references to one name therefore share a
            // single virtual port.
            var virtualDevice = _devicesCatalog.GetDevice<VirtualDeviceViewModel>(nameOfStation) ??
                                _devicesCatalog.CreateVirtualDevice(nameOfStation);

            return virtualDevice.GetPortByName(portName) ?? virtualDevice.CreateNewPort(portName);
        }

        protected abstract bool PartnerPortIsOutOfSync(IDevicePortViewModel devicePort);

        protected virtual void OnDevicePortPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            var changedPort = (IDevicePortViewModel) sender;
            var changedPropertyName = eventArgs.PropertyName;

            // A renamed port may now match the name of a virtual partner, so virtual partners are
            // re-resolved, and no other property name is checked.
            if (changedPropertyName == "FullName")
            {
                SynchronizeVirtualPartnersWithAvailablePorts();
                return;
            }

            if (changedPropertyName == PartnerPortFullNamePropertyName)
            {
                // The name is resolved only when the subclass reports that the partner port and
                // its stored full name disagree.
                if (PartnerPortIsOutOfSync(changedPort))
                    SynchronizePartnerPortWithFullName(changedPort);
            }

            else if (changedPropertyName == PartnerPortPropertyName)
            {
                SynchronizePortWithItsPartners(changedPort);
            }
        }

        protected virtual void OnDeviceViewModelAddedToCatalog(object sender,
            IDeviceViewModel<IDevicePortViewModel> addedDevice)
        {
            // The new device's ports are subscribed first, then virtual partners are rechecked,
            // since the new ports may carry names that virtual partners point to.
            SubscribeToDeviceViewModelsChanges(new[] {addedDevice});
            SynchronizeVirtualPartnersWithAvailablePorts();
        }

        protected virtual void OnDeviceViewModelRemovedFromCatalog(object sender,
            IDeviceViewModel<IDevicePortViewModel> removedDevice)
        {
            // Every port of the removed device loses its offline and online partner. The handlers
            // attached to those ports are not removed here.
            ClearPartnerConnectionsWithRemovedPorts(removedDevice.AvailablePorts);
        }

        protected abstract void PerformPortsConnection(IDevicePortViewModel portToUpdate,
            IDevicePortViewModel portToConnect);

        protected abstract void PerformPortsDisconnection(IDevicePortViewModel portToUpdate,
            IDevicePortViewModel portToDisconnect);

        protected virtual void OnPortsConnected(PortsConnectionChangedEventArgs eventArgs)
        {
            PortsConnected?.Invoke(this, eventArgs);
        }

        protected virtual void OnPortsDisconnected(PortsConnectionChangedEventArgs eventArgs)
        {
            PortsDisconnected?.Invoke(this, eventArgs);
        }

        protected void RemovePartnerConnection(IDevicePortViewModel portToUpdate)
        {
            // Passing null as the partner is how a connection is cleared; all partner assignment
            // goes through the subclass's SetPartnerPort.
            SetPartnerPort(portToUpdate, null);
        }

        protected abstract void SetPartnerPort(IDevicePortViewModel devicePort, IDevicePortViewModel partnerPort);

        private static void ClearPartnerConnectionsWithRemovedPorts(IEnumerable<IDevicePortViewModel> removedPorts)
        {
            removedPorts.ToList().ForEach(p =>
            {
                p.PartnerPortOffline = null;
                p.PartnerPortOnline = null;
            });
        }

        private static void ParseFullNameOfPort(string portFullName, out string stationName, out string portName)
        {
            var separators = new[] {':', '[', ']'};
            // Empty pieces are dropped, so "st:p" and "st[p]" both give station "st" and port "p".
            // A missing piece becomes an empty string, and pieces beyond the second are ignored.
            // Callers pass only non-empty names.
            var parsedFullName = portFullName.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            stationName = parsedFullName.Length > 0 ? parsedFullName[0] : string.Empty;
            portName = parsedFullName.Length > 1 ? parsedFullName[1] : string.Empty;
        }

        private void ConnectPorts(IDevicePortViewModel portToUpdate, IDevicePortViewModel portToConnect)
        {
            // The subclass changes the ports before the event is raised, so handlers see the new
            // state.
            PerformPortsConnection(portToUpdate, portToConnect);
            OnPortsConnected(new PortsConnectionChangedEventArgs(portToUpdate, portToConnect));
        }

        private void DisconnectPorts(IDevicePortViewModel portToUpdate, IDevicePortViewModel portToDisconnect)
        {
            PerformPortsDisconnection(portToUpdate, portToDisconnect);
            OnPortsDisconnected(new PortsConnectionChangedEventArgs(portToUpdate, portToDisconnect));
        }

        private IDevicePortViewModel GetAvailableDevicePort(ITopologyNameOfStation nameOfStation, string portName)
        {
            var device = _devicesCatalog.GetDevice(nameOfStation);

            // Returns null when no device has this station name or when no port name matches
            // exactly.
            return device?.AvailablePorts.FirstOrDefault(vp => vp.Name == portName);
        }

        private IDevicePortViewModel GetOrCreateDevicePort(string portFullName)
        {
            string stationName;
            string portName;
            ParseFullNameOfPort(portFullName, out stationName, out portName);

            var deviceNameOfStation = _topologyServices.ElementFactory.CreateNameOfStation(stationName);

            // A real port is preferred. Otherwise a placeholder virtual port lets a name that
            // points to an absent device still get a partner, which
            // SynchronizeVirtualPartnersWithAvailablePorts can replace later.
            return GetAvailableDevicePort(deviceNameOfStation, portName) ??
                   GetOrCreateVirtualPort(deviceNameOfStation, portName);
        }

        private void OnAvailablePortsCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs eventArgs)
        {
            // Only Add and Remove are handled; Replace, Move and Reset notifications are ignored.
            switch (eventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    OnDevicePortViewModelsAdded(eventArgs.NewItems.Cast<IDevicePortViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    OnDevicePortViewModelsRemoved(eventArgs.OldItems.Cast<IDevicePortViewModel>());
                    break;
            }
        }

        private void OnDevicePortViewModelsAdded(IEnumerable<IDevicePortViewModel> addedPorts)
        {
            SubscribeToPortViewModelsChanges(addedPorts);
            SynchronizeVirtualPartnersWithAvailablePorts();
        }

        private void OnDevicePortViewModelsRemoved(IEnumerable<IDevicePortViewModel> removedPorts)
        {
            ClearPartnerConnectionsWithRemovedPorts(removedPorts);
        }

        private bool PortsAreConnected(IDevicePortViewModel devicePort1, IDevicePortViewModel devicePort2)
        {
            return GetConnectedPorts(devicePort1).Contains(devicePort2);
        }

        private void RemoveObsoleteConnectionsWithGivenPort(IDevicePortViewModel portToSearch,
            IEnumerable<IPortViewModel> portsToIgnore)
        {
            // Disconnects from portToSearch every port that is linked to it but not in
            // portsToIgnore. For example, if the ignore list is {A} and ports A and B both list
            // portToSearch, only B is disconnected.
            foreach (var p in _allDevicePorts.Where(p => !portsToIgnore.Contains(p) && PortsAreConnected(p, portToSearch)))
                DisconnectPorts(p, portToSearch);
        }

        private void SubscribeToDeviceViewModelsChanges(IEnumerable<IDeviceViewModel<IDevicePortViewModel>> deviceViewModels)
        {
            foreach (var deviceViewModel in deviceViewModels)
            {
                deviceViewModel.AvailablePorts.CollectionChanged += OnAvailablePortsCollectionChanged;
                SubscribeToPortViewModelsChanges(deviceViewModel.AvailablePorts);
            }
        }

        private void SubscribeToPortViewModelsChanges(IEnumerable<IDevicePortViewModel> portViewModels)
        {
            foreach (var portViewModel in portViewModels)
                portViewModel.PropertyChanged += OnDevicePortPropertyChanged;
        }

        private void SynchronizePartnerPortWithFullName(IDevicePortViewModel changedPort)
        {
            var partnerFullName = GetPartnerPortFullName(changedPort);

            var partnerPort = string.IsNullOrEmpty(partnerFullName) ? null : GetOrCreateDevicePort(partnerFullName);

            // The partner is set when the name is empty, which clears it, or when the owner device
            // accepts the partner's device. The flag is true if either side is a communication
            // device. If CanConnect refuses, the current partner stays as it is.
            if (partnerPort == null || changedPort.OwnerDevice
                    .CanConnect(partnerPort.OwnerDevice, changedPort.OwnerDevice is ICommunicationDeviceViewModel ||
                             partnerPort.OwnerDevice is ICommunicationDeviceViewModel))
                SetPartnerPort(changedPort, partnerPort);
        }

        private void SynchronizePortWithItsPartners(IDevicePortViewModel changedPort)
        {
            // The subclass's list of ports connected to changedPort is the target. Extra links are
            // removed first, then missing reverse links are added. For example, with {A, B}, where
            // only A already lists changedPort back, one ConnectPorts(B, changedPort) call raises
            // one PortsConnected.
            var connectedPortsVms = GetConnectedPorts(changedPort);

            RemoveObsoleteConnectionsWithGivenPort(changedPort, connectedPortsVms);
            foreach (var portToConnect in connectedPortsVms.Where(p => !PortsAreConnected(p, changedPort)))
                ConnectPorts(portToConnect, changedPort);
        }

        private void SynchronizeVirtualPartnersWithAvailablePorts()
        {
            var virtualPartnersPorts = _visibleDevicePorts.Where(p => GetPartnerPort(p) is VirtualPortViewModel);

            var allDevicePorts = _visibleDevicePorts
                .OrderByDescending(p => p is ConfiguredPortViewModel)
                .ToList();

            foreach (var devicePort in virtualPartnersPorts)
            {
                var partnerPortToSynchronize = GetPartnerPort(devicePort);

                var partnerPort =
                    allDevicePorts.FirstOrDefault(p => p.FullName == partnerPortToSynchronize.FullName);

                // The virtual partner is replaced only when a visible port with the same full name
                // exists and is not the virtual port itself.
                if ((partnerPort != null) && (partnerPort != partnerPortToSynchronize))
                    SetPartnerPort(devicePort, partnerPort);
            }
        }
    }
}
