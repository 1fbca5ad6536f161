using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.CoreUtil.Windows;
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology
{
    /// <summary>
    /// Class representing catalog of devices initially obtained from the communication channel
    /// and added to Topology model VE
    /// </summary>
    /// <seealso cref="BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel.NotifyPropertyChanged" />
    /// <seealso cref="IDeviceViewModelsCatalog" />
    public abstract class DeviceViewModelsCatalog : NotifyPropertyChanged, IDeviceViewModelsCatalog, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// The default name for a virtual device
        /// </summary>
        private const string DefaultVirtualDeviceName = "virtual";
        /// <summary>
        /// The list of devices in the topology model
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<IDeviceViewModel<IDevicePortViewModel>> allAvailableDevices;

        /// <summary>
        /// The communication channel
        /// </summary>
        private readonly ICommunicationChannelBase communicationChannel;

        /// <summary>
        /// The topology services
        /// </summary>
        private readonly ITopologyServices topologyServices;

        /// <summary>
        /// The communication dtm of topology model
        /// </summary>
        private readonly ICommunicationDtmBase communicationDtm;

        /// <summary>
        /// The topology editor view model
        /// </summary>
        private readonly ITopologyEditorViewModel topologyEditorViewModel;

        /// <summary>
        /// The visible devices
        /// </summary>
        private readonly ObservableCollection<IDeviceViewModel<IDevicePortViewModel>> visibleDevices;

        #endregion Private Fields

        #region Public Constructors

        public abstract VirtualDeviceViewModel CreateNewVirtualPortViewModel(ITopologyServices topologyServices,
            ITopologyNameOfStation stationName, ITopologyEditorViewModel topologyEditorViewModel);

        /// <summary>
        /// Called from the base constructor during initialization. Overrides must not depend on
        /// state that a derived constructor sets.
        /// </summary>
        protected abstract void AddChildrenToDevice(ICommunicationChannelBase commChannel);

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceViewModelsCatalog" /> class
        /// </summary>
        /// <param name="topologyServices">the topology services</param>
        /// <param name="communicationDtm">the communication DTM</param>
        /// <param name="topologyEditorViewModel">the topology editor view model</param>
        protected DeviceViewModelsCatalog(ITopologyServices topologyServices,
            ICommunicationDtmBase communicationDtm, ITopologyEditorViewModel topologyEditorViewModel)
        {
            this.topologyServices = topologyServices;
            this.communicationDtm = communicationDtm;
            // Only the first communication channel is used. A DTM with no channels throws here,
            // before any device is added.
            communicationChannel = this.communicationDtm.CommunicationChannels[0];
            this.topologyEditorViewModel = topologyEditorViewModel;

            visibleDevices = new System.Collections.ObjectModel.ObservableCollection<BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces.IDeviceViewModel<IDevicePortViewModel>>();
            allAvailableDevices = new System.Collections.ObjectModel.ObservableCollection<BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces.IDeviceViewModel<IDevicePortViewModel>>();

            // Initialization must come before subscribing, so the communication device is always
            // the first catalog entry. The abstract AddChildrenToDevice is called from this base
            // constructor, before any derived constructor body runs, so derived fields are not yet
            // set when it executes.
            InitializeVisibleDevices();
            SubscribeToCommunicationChannelEvents();
        }

        #endregion Public Constructors

        #region Public Events

        /// <summary>
        /// Event raised when device is added
        /// </summary>
        public event EventHandler<IDeviceViewModel<IDevicePortViewModel>> DeviceAdded;

        /// <summary>
        /// Event raised when device ports are changed
        /// </summary>
        public event EventHandler<IDeviceViewModel<IDevicePortViewModel>> DevicePortsChanged;

        /// <summary>
        /// Event raised when device is removed
        /// </summary>
        public event EventHandler<IDeviceViewModel<IDevicePortViewModel>> DeviceRemoved;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets offline device view models
        /// </summary>
        /// <value>The offline device view models</value>
        public IList<BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces.IDeviceViewModel<BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces.IDevicePortViewModel>> OfflineDevices
        {
            // These lists are snapshots. They do not follow later changes to the catalog.
            get { return VisibleDevices.Where(x => x.IsOnline == false).ToList(); }
        }

        /// <summary>
        /// Gets online device view models
        /// </summary>
        /// <value>The online device view models</value>
        public IList<BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces.IDeviceViewModel<BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces.IDevicePortViewModel>> OnlineDevices
        {
            get { return VisibleDevices.Where(x => x.IsOnline).ToList(); }
        }

        /// <summary>
        /// Gets a value indicating whether all visible device view models are valid.
        /// </summary>
        /// <value>true if this instance is valid; otherwise, false.</value>
        public bool IsValid
        {
            get
            {
                // An empty catalog counts as valid, because All returns true for no elements. A
                // device that is valid but out of sync makes the whole catalog invalid.
                return VisibleDevices.All(d => d.IsValid && !d.IsOutOfSync);
            }
        }

        /// <summary>
        /// Gets a value indicating whether any of the visible devices have unsaved changes.
        /// </summary>
        /// <value>True if anything has changed; otherwise, false.</value>
        public bool Modified
        {
            // Only configured devices count toward Modified. Virtual and communication devices
            // never make the catalog modified.
            get { return VisibleDevices.OfType<ConfiguredDeviceViewModel>().Any(cd => cd.Modified); }
        }

        /// <summary>
        /// Gets visible device view models
        /// </summary>
        /// <value>The visible device view models</value>
        public IEnumerable<IDeviceViewModel<IDevicePortViewModel>> VisibleDevices
        {
            get { return visibleDevices; }
        }

        /// <summary>
        /// Gets device ports connected to already visible devices
        /// </summary>
        /// <value>The visible device ports.</value>
        public IEnumerable<IDevicePortViewModel> VisibleDevicePorts
        {
            get { return VisibleDevices.SelectMany(d => d.AvailablePorts); }
        }

        public IEnumerable<IDeviceViewModel<IDevicePortViewModel>> AllAvailableDevices
        {
            get { return allAvailableDevices; }
        }

        public IEnumerable<IDevicePortViewModel> AllAvailableDevicePorts
        {
            get { return AllAvailableDevices.SelectMany(d => d.AvailablePorts); }
        }

        #endregion Public Properties

        #region Public Methods

        #region ICreateVirtualDevice

        /// <summary>
        /// Creates the virtual device.
        /// </summary>
        /// <param name="stationName">Name of the station.</param>
        /// <returns></returns>
        public VirtualDeviceViewModel CreateVirtualDevice(
            ITopologyNameOfStation stationName)
        {
            var virtualDevice = CreateNewVirtualPortViewModel(topologyServices, stationName, topologyEditorViewModel);

            // The predicate excludes this device itself, so a station name is reported as not
            // unique only when another catalog entry already has an equal StationName. Without it,
            // every name would collide with itself.
            virtualDevice.EValidateDisplayStationName += x =>
                ValidateDisplayStationName(x, d => d != virtualDevice);

            // VirtualDevicePortsChanged passes the sender on as the device, which is null if the
            // sender is not an IDeviceViewModel.
            virtualDevice.PortsChanged += VirtualDevicePortsChanged;

            AddDeviceViewModelToCatalog(virtualDevice);

            return virtualDevice;
        }


        /// <summary>
        /// Clears all devices.
        /// </summary>
        public void ClearAllDevices()
        {
            // Clearing does not unsubscribe from the devices and raises no DeviceRemoved, so the
            // cleared devices still deliver PropertyChanged to this catalog.
            visibleDevices.Clear();
            allAvailableDevices.Clear();
        }

        /// <summary>
        /// Removes virtual device.
        /// </summary>
        /// <param name="device">Device to remove.</param>
        public void RemoveVirtualDevice(IDeviceViewModel<IDevicePortViewModel> device)
        {
            // Same order as RemoveDeviceViewModelFromCatalog: unsubscribe, remove from both lists,
            // then raise DeviceRemoved and a Modified change.
            UnsubscribeFromDeviceViewModelChanges(device);
            allAvailableDevices.Remove(device);
            if (device.IsVisible)
            {
                visibleDevices.Remove(device);
            }
            OnDeviceRemoved(device);
        }

        /// <summary>
        /// Removes configured device from catalog.
        /// </summary>
        public void RemoveConfiguredDevice(IDeviceViewModel<IDevicePortViewModel> device)
        {
            // RemoveDeviceViewModelFromCatalog raises DeviceRemoved and the Modified notification
            // once.
            RemoveDeviceViewModelFromCatalog(device);
        }

        /// <summary>
        /// Creates the virtual device.
        /// </summary>
        /// <returns></returns>
        public virtual VirtualDeviceViewModel CreateVirtualDevice()
        {
            var name = GenerateVirtualDeviceName();
            ITopologyNameOfStation stationName = topologyServices.ElementFactory.CreateNameOfStation(name);
            return CreateVirtualDevice(stationName);
        }

        /// <summary>
        /// Gets device of requested type and name of station
        /// </summary>
        /// <typeparam name="T">type of device to get <see cref="IDeviceViewModel{T}"></see></typeparam>
        /// <param name="stationName">device name of station</param>
        /// <returns></returns>
        public T GetDevice<T>(ITopologyNameOfStation stationName) where T : IDeviceViewModelBase
        {
            var list = new List<T>();
            foreach (var viewModel in AllAvailableDevices)
            {
                if (viewModel is T)
                {
                    list.Add((T)(object)viewModel);
                }
            }
            // The type filter runs over all devices, hidden ones included. The first device of
            // type T with an equal station name wins, and the result is default(T) when none
            // matches.
            return list.FirstOrDefault(d => d.StationName.Equals(stationName));
        }

        /// <summary>
        /// Gets device of requested type and name of station
        /// </summary>
        /// <param name="stationName">device name of station</param>
        /// <returns></returns>
        public virtual IDeviceViewModel<IDevicePortViewModel> GetDevice(ITopologyNameOfStation stationName)
        {
            // Returns null when no device has an equal station name. Devices are searched in the
            // order they were added.
            return AllAvailableDevices.FirstOrDefault(d => d.StationName.Equals(stationName));
        }

        #endregion ICreateVirtualDevice

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Extracts the device name index.
        /// </summary>
        /// <param name="virtualDeviceName">Name of the virtual device.</param>
        /// <returns>Device name index</returns>
        private static int ExtractDeviceNameIndex(string virtualDeviceName)
        {
            // name format: virtual-N
            int ret; int.TryParse(virtualDeviceName.Split('-').Last(), out ret);
            // A name whose last '-' segment is not an integer, such as "virtual" or "virtualX-a",
            // yields 0 because TryParse leaves ret at 0 on failure. Such a name therefore never
            // raises the maximum. A name with no '-' is split into one segment, the whole name,
            // which also fails to parse.
            return ret;
        }

        /// <summary>
        /// Adds device view model to catalog.
        /// </summary>
        /// <param name="deviceToAdd">The device to add.</param>
        private void AddDeviceViewModelToCatalog(IDeviceViewModel<IDevicePortViewModel> deviceToAdd)
        {
            if (deviceToAdd == null)
            {
                return;
            }

            // The device is subscribed before it is added. IsVisible changes then keep
            // visibleDevices in step with the device from the moment it joins the catalog. A null
            // device is ignored and raises no DeviceAdded.
            SubscribeToDeviceViewModelChanges(deviceToAdd);
            allAvailableDevices.Add(deviceToAdd);
            // visibleDevices is always a subset of allAvailableDevices. A device enters it here
            // only when it is visible, and later through IsVisible change notifications.
            if (deviceToAdd.IsVisible)
            {
                visibleDevices.Add(deviceToAdd);
            }
            OnDeviceAdded(deviceToAdd);
        }

        /// <summary>
        /// Disposes all device view models.
        /// </summary>
        private void DisposeDeviceViewModels()
        {
            // Only devices that implement IDisposable are disposed. The lists are left filled, and
            // the subscriptions to the devices remain.
            foreach (var devicePortViewModel in AllAvailableDevices.OfType<IDisposable>())
            {
                devicePortViewModel.Dispose();
            }
        }

        /// <summary>
        /// Generates the name of a virtual device.
        /// </summary>
        /// <returns>Name of the virtual device</returns>
        private string GenerateVirtualDeviceName()
        {
            int newIndex = GetMaxGeneratedNameIndex() + 1;
            return $"{DefaultVirtualDeviceName}-{newIndex}";
        }

        /// <summary>
        /// Gets device model by system tag.
        /// </summary>
        /// <param name="systemTag">the system tag.</param>
        /// <returns>device view model</returns>
        private IDeviceViewModel<IDevicePortViewModel> GetConfiguredDevice(string systemTag)
        {
            // A configured device is matched by its SystemTag. When none matches, the result is
            // null, and both remove paths then do nothing.
            return AllAvailableDevices.OfType<ConfiguredDeviceViewModel>().FirstOrDefault(d => d.SystemTag == systemTag);
        }

        /// <summary>
        /// Gets the maximum index out of all already generated names.
        /// </summary>
        /// <returns>The maximum index of already generated names</returns>
        private int GetMaxGeneratedNameIndex()
        {
            // Only names that start with "virtual" count toward the maximum. If no device has such
            // a name, DefaultIfEmpty(0) makes the maximum 0, so the first generated name is
            // "virtual-1". Existing "virtual-2" and "virtual-7" give 7, so the next name is
            // "virtual-8". Gaps left by removed devices are never reused.
            return AllAvailableDevices.Select(d => d.StationName.DisplayName)
                .Where(n => n.StartsWith(DefaultVirtualDeviceName))
                .Select(ExtractDeviceNameIndex)
                .DefaultIfEmpty(0)
                .Max();
        }

        public void InitializeVisibleDevices()
        {
            AddDeviceViewModelToCatalog(
                topologyServices.ElementFactory.CreateCommunicationDeviceViewModel(communicationDtm,
                    topologyEditorViewModel));
            AddChildrenToDevice(communicationChannel);
        }

        /// <summary>
        /// Called when communication channel child is added
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="dtmEventArgs">The <see cref="BelneVel.Dtms.Base.EventArgs.DtmEventArgs" /> instance containing the event data.</param>
        protected void OnCommunicationChannelChildAdded(object sender, BelneVel.Dtms.Base.EventArgs.DtmEventArgs dtmEventArgs)
        {
            // A DTM that is not an INamedDeviceDtm reaches the factory as null.
            var namedDeviceDtm = dtmEventArgs.Dtm as INamedDeviceDtm;
            ConfiguredDeviceViewModel device =
                topologyServices.ElementFactory.CreateConfiguredDeviceViewModel(namedDeviceDtm, topologyEditorViewModel);
            AddDeviceViewModelToCatalog(device);
        }

        public void AddDtmDevice(INamedDeviceDtm deviceDtm)
        {
            ConfiguredDeviceViewModel device =
                topologyServices.ElementFactory.CreateConfiguredDeviceViewModel(deviceDtm, topologyEditorViewModel);
            AddDeviceViewModelToCatalog(device);
        }

        /// <summary>
        /// Called when communication channel child is removed
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="dtmEventArgs">The <see cref="BelneVel.Dtms.Base.EventArgs.DtmEventArgs" /> instance containing the event data.</param>
        private void OnCommunicationChannelChildRemoved(object sender, BelneVel.Dtms.Base.EventArgs.DtmEventArgs dtmEventArgs)
        {
            // A removed child that has no configured device in the catalog is ignored.
            IDeviceViewModel<IDevicePortViewModel> deviceViewModel = GetConfiguredDevice(dtmEventArgs.SystemTag);
            if (deviceViewModel == null)
            {
                return;
            }
            RemoveDeviceViewModelFromCatalog(deviceViewModel);
        }

        /// <summary>
        /// Called when device is added
        /// </summary>
        /// <param name="addedDeviceViewModel">The added device view model.</param>
        private void OnDeviceAdded(IDeviceViewModel<IDevicePortViewModel> addedDeviceViewModel)
        {
            if (DeviceAdded != null)
            {
                DeviceAdded(this, addedDeviceViewModel);
            }
        }

        /// <summary>
        /// Called when device is removed
        /// </summary>
        /// <param name="removedDeviceViewModel">The removed device view model.</param>
        private void OnDeviceRemoved(IDeviceViewModel<IDevicePortViewModel> removedDeviceViewModel)
        {
            if (DeviceRemoved != null)
            {
                DeviceRemoved(this, removedDeviceViewModel);
            }
            FirePropertyChanged(() => Modified);
        }

        /// <summary>
        /// Handles the event when device viewmodel becomes invisible.
        /// </summary>
        /// <param name="invisibleDevice">The invisible device.</param>
        private void OnDeviceViewModelBecameInvisible(IDeviceViewModel<IDevicePortViewModel> invisibleDevice)
        {
            visibleDevices.Remove(invisibleDevice);
        }

        /// <summary>
        /// Handles the event when device viewmodel becomes visible.
        /// </summary>
        /// <param name="visibleDevice">The visible device.</param>
        private void OnDeviceViewModelBecameVisible(IDeviceViewModel<IDevicePortViewModel> visibleDevice)
        {
            // The Contains check keeps repeated IsVisible=true notifications from adding the same
            // device twice.
            if (!visibleDevices.Contains(visibleDevice))
            {
                visibleDevices.Add(visibleDevice);
            }
        }

        /// <summary>
        /// Handles the event when device viewmodel property is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnDeviceViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            var viewModel = (IDeviceViewModel<IDevicePortViewModel>)sender;
            switch (eventArgs.PropertyName)
            {
                // Each device property is relayed as the matching aggregate property of the
                // catalog, so bindings to IsValid and Modified refresh when any single device
                // changes.
                case "Modified":
                    FirePropertyChanged(() => Modified);
                    break;

                case "IsValid":
                case "IsOutOfSync":
                    FirePropertyChanged(() => IsValid);
                    break;

                // Visibility changes move a device in or out of visibleDevices only. The device
                // stays in allAvailableDevices, so lookups, name validation and name generation
                // still see it.
                case "IsVisible":
                    if (viewModel.IsVisible)
                    {
                        OnDeviceViewModelBecameVisible(viewModel);
                    }
                    else
                    {
                        OnDeviceViewModelBecameInvisible(viewModel);
                    }
                    break;
            }
        }

        /// <summary>
        /// Removes device view model representing device DTM from catalog.
        /// </summary>
        /// <param name="systemTag">the device blockId.</param>
        public void RemoveDtmDevice(string systemTag)
        {
            IDeviceViewModel<IDevicePortViewModel> deviceViewModel = GetConfiguredDevice(systemTag);
            if (deviceViewModel == null)
            {
                return;
            }
            RemoveDeviceViewModelFromCatalog(deviceViewModel);
        }

        /// <summary>
        /// Removes device view model from catalog.
        /// </summary>
        /// <param name="deviceToRemove">The device to remove.</param>
        private void RemoveDeviceViewModelFromCatalog(IDeviceViewModel<IDevicePortViewModel> deviceToRemove)
        {
            // The device is unsubscribed before it is removed, so a later IsVisible change on a
            // removed device cannot put it back into visibleDevices.
            UnsubscribeFromDeviceViewModelChanges(deviceToRemove);
            allAvailableDevices.Remove(deviceToRemove);
            // Remove on an absent item just returns false, so the IsVisible guard only skips a
            // needless search.
            if (deviceToRemove.IsVisible)
            {
                visibleDevices.Remove(deviceToRemove);
            }
            OnDeviceRemoved(deviceToRemove);
        }

        /// <summary>
        /// Subscribes to communication channel events.
        /// </summary>
        private void SubscribeToCommunicationChannelEvents()
        {
            communicationChannel.ChildAdded += OnCommunicationChannelChildAdded;
            communicationChannel.ChildRemoved += OnCommunicationChannelChildRemoved;
        }

        /// <summary>
        /// Subscribes to device viewmodel changes.
        /// </summary>
        /// <param name="deviceViewModel">The device view model.</param>
        private void SubscribeToDeviceViewModelChanges(IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            deviceViewModel.PropertyChanged += OnDeviceViewModelPropertyChanged;
        }

        /// <summary>
        /// Unsubscribes from communication channel events.
        /// </summary>
        private void UnsubscribeFromCommunicationChannelEvents()
        {
            communicationChannel.ChildAdded -= OnCommunicationChannelChildAdded;
            communicationChannel.ChildRemoved -= OnCommunicationChannelChildRemoved;
        }

        /// <summary>
        /// Unsubscribes from device viewmodel changes.
        /// </summary>
        /// <param name="deviceViewModel">The device view model.</param>
        private void UnsubscribeFromDeviceViewModelChanges(IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            deviceViewModel.PropertyChanged -= OnDeviceViewModelPropertyChanged;
        }

        /// <summary>
        /// Validates the display name of a station.
        /// </summary>
        /// <param name="name">station name</param>
        /// <param name="isDeviceToCheck">device to check</param>
        /// <returns></returns>
        private string ValidateDisplayStationName(ITopologyNameOfStation name,
            Predicate<IDeviceViewModel<IDevicePortViewModel>> isDeviceToCheck)
        {
            // The check runs over AllAvailableDevices, hidden devices included, so a name held by
            // an invisible device still counts as taken. The empty string means the name is
            // unique, and the resource text means it is duplicated.
            return AllAvailableDevices.Where(x => isDeviceToCheck.Invoke(x))
                .Any(x => x.StationName.Equals(name)) ?
                    BelneVel.Dtms.Base.Resources.BaseWrapperDtmResources.ProfinetStationName_MustBeUnique : string.Empty;
        }

        /// <summary>
        /// Raised when device ports are changed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void VirtualDevicePortsChanged(object sender, System.EventArgs e)
        {
            if (DevicePortsChanged != null)
            {
                DevicePortsChanged(this, sender as IDeviceViewModel<IDevicePortViewModel>);
            }
        }

        #endregion Protected Methods

        #region IDisposable membersProtected

        /// <summary>
        /// Shared dispose method.
        /// </summary>
        /// <param name="disposing">The disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The catalog unsubscribes from the channel before disposing devices, so no child
                // event can add a device while disposal runs.
                UnsubscribeFromCommunicationChannelEvents();
                DisposeDeviceViewModels();
            }
        }

        #endregion IDisposable membersProtected

        #region IDisposable membersPublic

        /// <summary>
        /// Implementation of IDisposable interface.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // There is no finalizer here, so this call matters only to a derived type that
            // declares one.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable membersPublic
    }
}
