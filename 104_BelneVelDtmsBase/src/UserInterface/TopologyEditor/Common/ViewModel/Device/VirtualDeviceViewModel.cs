/*
 * Device view model whose ports come from online data rather than from configuration.
 * ProcessOnlinePortsData adds a port, on the UI thread, for each valid online PortID that is
 * missing, and only then lets the base class link partners. The device has no DTM, connects only
 * to configured devices, and re-sorts its ports after every add or remove. Station names are
 * checked by the element factory first and then by an optional external validator event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device
{
    public abstract class VirtualDeviceViewModel : DeviceViewModel<VirtualPortViewModel>, IVirtualDeviceViewModel
    {
        #region Constructor

        protected VirtualDeviceViewModel(ITopologyServices topologyServices,
                                         ITopologyNameOfStation stationName,
                                         ITopologyEditorViewModel topologyEditorViewModel)
            : base(topologyServices, stationName, topologyEditorViewModel, null)
        {
            // Unlike the base, this dereferences TopologyEditorViewModel directly, so construction
            // fails on a null editor view model; the base's own handler is attached as well.
            TopologyEditorViewModel.PropertyChanged += TopologyEditorViewModelPropertyChanged;
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// With several handlers, only the last one's return value is used.
        /// </summary>
        public event Func<ITopologyNameOfStation, string> EValidateDisplayStationName;

        #endregion Events

        #region Methods

        public override bool CanConnect(IDeviceViewModelBase deviceToConnect)
        {
            return base.CanConnect(deviceToConnect) && (deviceToConnect is ConfiguredDeviceViewModel);
        }

        public VirtualPortViewModel CreateNewPort(string portName)
        {
            // If a port with that name already exists, AddPort skips it, yet the new instance is
            // still returned without being in AvailablePorts.
            var newPort = CreateNewVirtualPortViewModel(TopologyServices, this, portName);
            AddPort(newPort);
            SortPortsBySubslotNumber();
            return newPort;
        }

        protected abstract VirtualPortViewModel CreateNewVirtualPortViewModel(ITopologyServices topologyServices,
                                                                              VirtualDeviceViewModel virtualDeviceViewModel,
                                                                              string portName);


        public VirtualPortViewModel GetPortByName(string portName)
        {
            return AvailablePorts.FirstOrDefault(p => p.Name == portName);
        }

        public void RemoveExistingPort(string portName)
        {
            // A throwaway port built only to carry the FullName that FindAndRemovePort matches on;
            // it is never added.
            var portToRemove = CreateNewVirtualPortViewModel(TopologyServices, this, portName);
            FindAndRemovePort(portToRemove);
            SortPortsBySubslotNumber();
        }

        public string ValidateDisplayStationName(string displayName)
        {
            var stationName = TopologyServices.ElementFactory.CreateNameOfStation(displayName);
            var validationResult = stationName.ValidationResult;

            // Factory errors take precedence, and the event runs only for names the factory
            // accepts. An empty string means the name is valid.
            if (!string.IsNullOrEmpty(validationResult.ValidationErrorsAsString))
            {
                return validationResult.ValidationErrorsAsString;
            }

            if (EValidateDisplayStationName != null)
            {
                return EValidateDisplayStationName(stationName);
            }

            return string.Empty;
        }

        protected override void ProcessOnlinePortsData(ICollection<ITopologyPort> onlinePorts)
        {
            foreach (ITopologyPort onlinePort in onlinePorts.Where(p => TopologyServices.NameValidator.IsPortNameValid(p.PortID)))
            {
                if (GetPortByName(onlinePort.PortID) == null)
                {
                    // Creating a port changes the ObservableCollection, so it runs on the UI
                    // thread. Invoke blocks, so the port exists before the base matches partners.
                    DispatcherInvoker.Invoke(new Action(() => { CreateNewPort(onlinePort.PortID); }));
                }
            }

            base.ProcessOnlinePortsData(onlinePorts);
        }

        private void TopologyEditorViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change on the editor view model re-raises IsRemoveableDevice, whose value
            // derived classes compute.
            FirePropertyChanged(() => IsRemoveableDevice);
        }


        #endregion Methods
    }
}
