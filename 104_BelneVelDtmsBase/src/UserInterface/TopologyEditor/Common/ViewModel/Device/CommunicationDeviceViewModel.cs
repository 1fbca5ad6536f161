/*
 * Device view model that accepts only ConfiguredDeviceViewModel partners unless a connection is
 * forced. The device cannot be removed, and Delete does nothing. Device settings open through the
 * DTM's DlgFull standard function instead of the default one. Subclasses supply the communication
 * port view models.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device
{
    using System.Collections.Generic;
    using Base;
    using Infrastructure;
    using Interfaces;
    using Port;
    using Resources;

    public abstract class CommunicationDeviceViewModel
        : DeviceDtmViewModel<IDevicePortViewModel>,
        ICommunicationDeviceViewModel,
        IDeviceUiCommand
    {
        protected CommunicationDeviceViewModel(
            ITopologyServices topologyServices,
            INamedDeviceDtm deviceDtm,
            ITopologyEditorViewModel topologyEditorViewModel)
            : base(topologyServices, deviceDtm, topologyEditorViewModel)
        {
            this.OpenDeviceSettingsCommand = new OpenDeviceSettingsCommand(o => this.OpenDeviceSettings());
        }

        #region Implementation of IDeviceUiCommand

        public OpenDeviceSettingsCommand OpenDeviceSettingsCommand { get; }

        #endregion

        #region Implementation of ICommunicationDeviceViewModel

        public override bool IsRemoveableDevice => false;

        public override bool CanConnect(IDeviceViewModelBase deviceToConnect)
        {
            // Both rules must hold: the base check and the type check. Any partner that is not a
            // ConfiguredDeviceViewModel is refused, even if the base accepts it.
            return base.CanConnect(deviceToConnect)
                && deviceToConnect is ConfiguredDeviceViewModel;
        }

        public override bool CanConnect(IDeviceViewModelBase deviceToConnect, bool forceToConnect)
        {
            // A true forceToConnect skips every check, the base one included. Otherwise this falls
            // back to the single-argument overload above.
            return forceToConnect || this.CanConnect(deviceToConnect);
        }

        /// <summary>
        /// Overrides the base removal of the proxy from its container with nothing, so calling
        /// Delete leaves this device in the topology.
        /// </summary>
        public override void Delete()
        {
        }

        public override void OpenDeviceSettings()
        {
            // Looks up the DlgFull standard function on the proxy and invokes it, instead of the
            // base call to the default standard function.
            var dtmStandardFunction = this.DeviceDtm.DtmProxy.Functions.GetStandardFunction(
                Syritia.Fdt.Container.ApplicationID.DlgFull);

            this.DeviceDtm.DtmProxy.InvokeFunction(dtmStandardFunction);
        }

        #endregion

        #region Port view models

        protected abstract IEnumerable<DevicePortViewModel> GetCommunicationPortViewModel();
        #endregion
    }
}
