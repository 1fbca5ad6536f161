/*
 * Keeps the EtherCAT topology diagram's offline connections and alarm list in step with the device
 * catalog. Construction builds connections from each port's recorded offline partner, subscribes
 * to device property changes, then validates. Validate reruns every configured device's validation
 * and rebuilds DeviceAlarmViewModels from their alarms. Disconnects, accepted connects, and
 * changes to alias, station name or Disconnectable all end in Validate. Dispose removes the
 * property subscriptions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.ConnectionsSynchronizer;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel
{
    public class EtherCatTopologyDiagramViewModel : TopologyDiagramViewModel<IEtherCatDeviceAlarmViewModel>
    {
        public EtherCatTopologyDiagramViewModel(ITopologyEditorViewModel topologyEditorViewModel) :
            base(topologyEditorViewModel)
        {
            InitializeConnections();
            SubscribeDevicesAndPorts();
            Validate();
        }

        private void InitializeConnections()
        {
            foreach (var portWithOfflineConnection in
                TopologyEditorViewModel.DevicesCatalog.AllAvailableDevicePorts
                    .Where(p => p.PartnerPortOffline is IDevicePortViewModel))
            {
                // A port already recorded as the destination of an existing connection is skipped,
                // so two ports that name each other as partners give one connection rather than
                // two.
                if (deviceConnections.Any(dc => dc.PortTo == portWithOfflineConnection))
                {
                    continue;
                }

                var offlineConnection = new EtherCatOfflineConnectionViewModel(
                    portWithOfflineConnection,
                    (IDevicePortViewModel) portWithOfflineConnection.PartnerPortOffline);
                deviceConnections.Add(offlineConnection);
            }
        }

        /// <summary>
        /// Clears before rebuilding so connections no longer recorded on catalog ports don't
        /// linger, then refreshes alarms.
        /// </summary>
        internal void ReInitializeConnections()
        {
            deviceConnections.Clear();
            InitializeConnections();
            Validate();
        }

        private void Validate()
        {
            // The alarm list is rebuilt from scratch each time, so alarms that no longer hold
            // disappear.
            DeviceAlarmViewModels.Clear();

            var devices = TopologyEditorViewModel.DevicesCatalog.AllAvailableDevices
                .Where(deviceViewModel => deviceViewModel is IEtherCatConfiguredDeviceViewModel)
                .Cast<IEtherCatConfiguredDeviceViewModel>().ToList();

            devices.ForEach(device =>
            {
                device.ValidateDeviceCommand.Execute();
                device.Alarms.ForEach(deviceAlarmViewModel => DeviceAlarmViewModels.Add(deviceAlarmViewModel as IEtherCatDeviceAlarmViewModel));
            });

            // Raised by name so bindings to HasAlarmViewModels re-read it after the list changes.
            FirePropertyChanged(nameof(HasAlarmViewModels));
        }

        protected override void OnPortsDisconnected<T>(PortsConnectionChangedEventArgs eventArgs)
        {
            base.OnPortsDisconnected<T>(eventArgs);

            // Revalidation is marshalled through DispatcherInvoker after the base handling.
            DispatcherInvoker.Invoke(new Action(() => { UpdateDeviceAlarmViewModels(true); }));
        }

        protected override ConnectionViewModel InsertLink(IDeviceViewModel<IDevicePortViewModel> fromdata, string fromparam, IDeviceViewModel<IDevicePortViewModel> todata, string toparam)
        {
            // First throws if no port has the given full name.
            var portFrom = fromdata.AvailablePorts.First(p => p.FullName == fromparam);
            var portTo = todata.AvailablePorts.First(p => p.FullName == toparam);

            // When the target port's device is not always available, the two ports are swapped:
            // Exchange puts portTo into portFrom and returns the old portFrom. The partner is then
            // stored on that device's port; for example, linking always-available A to optional B
            // records A as B's partner.
            if (portTo.OwnerDevice.IsAlwaysAvailable == false)
            {
                portTo = System.Threading.Interlocked.Exchange(ref portFrom, portTo);
            }

            portFrom.PartnerPortOffline = portTo;

            return new EtherCatOfflineConnectionViewModel(portFrom, portTo);
        }

        protected override void OnOfflinePortsConnected(object sender, PortsConnectionChangedEventArgs eventArgs)
        {
            var validator = new PortConnectorValidator(new PortConnector(eventArgs.PortFrom),
                new PortConnector(eventArgs.PortTo));
            // Only a pair the validator accepts is added; a rejected one leaves connections and
            // alarms unchanged.
            if (validator.CanConnect())
            {
                deviceConnections.Add(new EtherCatOfflineConnectionViewModel(eventArgs.PortFrom, eventArgs.PortTo));
                DispatcherInvoker.Invoke(new Action(() => { UpdateDeviceAlarmViewModels(true); }));
            }
        }

        /// <summary>
        /// The flag is ignored; every update is a full revalidation.
        /// </summary>
        protected override void UpdateDeviceAlarmViewModels(bool firstInitialize)
        {
            Validate();
        }

        private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is IEtherCatConfiguredDeviceViewModel)
            {
                // Only these properties trigger revalidation; other property changes are ignored.
                if (e.PropertyName == nameof(IEtherCatConfiguredDeviceViewModel.Alias)
                    || e.PropertyName == nameof(IEtherCatConfiguredDeviceViewModel.DisplayStationName)
                    || e.PropertyName == nameof(IEtherCatConfiguredDeviceViewModel.Disconnectable))
                {
                    Validate();
                }
            }
        }

        private void SubscribeDevicesAndPorts()
        {
            TopologyEditorViewModel.DevicesCatalog.AllAvailableDevices.ForEach(device => { device.PropertyChanged += DeviceOnPropertyChanged; });
        }

        private void UnsubscribeDevicesAndPorts()
        {
            TopologyEditorViewModel.DevicesCatalog.AllAvailableDevices.ForEach(device => { device.PropertyChanged -= DeviceOnPropertyChanged; });
        }

        /// <summary>
        /// Unsubscribes before base disposal so the handler no longer fires on the devices.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UnsubscribeDevicesAndPorts();

            base.Dispose(disposing);
        }
    }
}
