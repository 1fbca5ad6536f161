/*
 * Device view model whose ports hold pending edits. Modified is true while any available port
 * reports a change. ApplyChanges writes only the modified ports back while the DTM's parameter
 * access is held. Port notifications for Modified are raised again as the device's own Modified,
 * so bindings on the device follow port edits. The device always reports itself as available and
 * cannot be removed. Subclasses may hook DTM events through the virtual subscribe and unsubscribe
 * methods, and Dispose calls the unsubscribe side before the base dispose.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device
{
    using System.ComponentModel;
    using System.Linq;
    using Base;
    using Infrastructure;
    using Interfaces;
    using Port;

    public abstract class ConfiguredDeviceViewModel
        : DeviceDtmViewModel<IConfiguredPortViewModel>,
        IDeviceUiCommand
    {
        /// <summary>
        /// Readonly and set to true, so IsAlwaysAvailable never changes for this class.
        /// </summary>
        private readonly bool deviceIsAlwaysAvailable = true;

        protected ConfiguredDeviceViewModel(
            ITopologyServices topologyServices,
            INamedDeviceDtm device,
            ITopologyEditorViewModel topologyEditorViewModel)
            : base(topologyServices, device, topologyEditorViewModel)
        {
            this.OpenDeviceSettingsCommand = new OpenDeviceSettingsCommand(o => this.OpenDeviceSettings());
        }

        protected override void Dispose(bool disposing)
        {
            // Runs whatever the disposing flag is, and before the base detaches the station name
            // handler.
            this.UnsubscribeFromConfiguredDeviceDtmEvents();
            base.Dispose(disposing);
        }

        #region Implementation of IDeviceUiCommand

        public OpenDeviceSettingsCommand OpenDeviceSettingsCommand { get; }

        #endregion

        #region Implementation of IDeviceViewModelBase

        public override bool IsAlwaysAvailable => this.deviceIsAlwaysAvailable;

        public override bool IsRemoveableDevice => false;

        #endregion

        #region Modification

        /// <summary>
        /// Evaluated on each read. An empty port list gives false.
        /// </summary>
        public bool Modified =>
            this.AvailablePorts.Any(ap => ap.Modified);

        /// <summary>
        /// Port changes are applied while the DTM parameter access is held. If a port throws,
        /// ReleaseParameterAccess is still reached.
        /// </summary>
        public void ApplyChanges()
        {
            this.DeviceDtm.WaitForParameterAccess();
            try
            {
                // Only ports that report Modified are written. With none modified, access is still
                // taken and released.
                foreach (var port in this.AvailablePorts.Where(p => p.Modified))
                {
                    port.ApplyChanges();
                }
            }
            finally
            {
                this.DeviceDtm.ReleaseParameterAccess(true);
            }
        }

        #endregion

        protected override void OnAvailablePortPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            base.OnAvailablePortPropertyChanged(sender, eventArgs);
            // Only Modified is forwarded here. Other port property changes are left to the base
            // handler.
            if (eventArgs.PropertyName == nameof(this.Modified))
            {
                this.FirePropertyChanged(() => this.Modified);
            }
        }

        protected virtual void SubscribeToConfiguredDeviceDtmEvents()
        {
        }

        protected virtual void UnsubscribeFromConfiguredDeviceDtmEvents()
        {
        }
    }
}
