/*
 * Generic base view model that binds a topology device node to a named device DTM. The DTM's
 * station name seeds the base view model, and later StationNameChanged events keep StationName
 * current. Image, system tag and display name are read from the DTM on each access. Settings open
 * through the proxy's default standard function, and Delete removes the proxy from its container.
 * The station name handler is detached in Dispose only when disposing is true.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device
{
    using System;
    using System.Drawing;
    using Syritia.Fdt.Container;
    using Syritia.SignalConnection;
    using Base;
    using Infrastructure;
    using Interfaces;
    using Port;

    public abstract class DeviceDtmViewModel<T>
        : DeviceViewModel<T>,
        IDeviceDtmViewModel<T>
        where T : IDevicePortViewModel, IComparable<T>
    {
        protected DeviceDtmViewModel(
            ITopologyServices topologyServices,
            INamedDeviceDtm deviceDtm,
            ITopologyEditorViewModel topologyEditorViewModel)
            : base(
                  topologyServices,
                  deviceDtm.NameOfStation,
                  topologyEditorViewModel,
                  deviceDtm)
        {
            // Attached for the view model's lifetime. Dispose(true) must run to detach it, or the
            // DTM's event keeps this view model reachable.
            this.DeviceDtm.StationNameChanged += this.OnProfinetDtmStationNameChanged;
        }

        #region Implementation of IDeviceViewModelBase

        #region Private methods

        private void OnProfinetDtmStationNameChanged(
            object sender,
            StationNameChangedEventArgs eventArgs)
        {
            // DevicePortViewModel watches its owner for a StationName change and rebuilds its own
            // full name from it.
            this.StationName = eventArgs.NewStationName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DeviceDtm.StationNameChanged -= this.OnProfinetDtmStationNameChanged;
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region Implementation of IDevicePropertiesViewModel

        public virtual void OpenDeviceSettings()
        {
            this.DeviceDtm.DtmProxy.InvokeDefaultStandardFunction();
        }

        #endregion

        #region Implementation of IDeviceViewModel

        public virtual void Delete()
        {
            // Removes the proxy through the proxy's own container. This view model is not disposed
            // here.
            this.DeviceDtm.DtmProxy.SyritiaFdtContainer.RemoveChild(this.DeviceDtm.DtmProxy);
        }

        public Image TopologyImage => this.DeviceDtm.TopologyImage;

        public override string SystemTag => this.DeviceDtm.SystemTag;

        /// <summary>
        /// Null when the DTM has no proxy.
        /// </summary>
        public string DisplayName => this.DeviceDtm.DtmProxy?.Name;

        #endregion
    }
}
