using System;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Krl2.Interfaces;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.EditorsAdapter.KrlModelManagers
{
    /// <summary>
    ///     An <see cref="ISystemModulesProvider" /> that requests system modules from an online controller based on the
    ///     controller type and version of the project the given <see cref="IDeviceController" /> belongs to.
    /// </summary>
    public class ObjectStoreSystemModulesProvider : WorkOnline.OnlineSystemModulesProvider, IDisposable
    {
        private readonly IOnlineDevices onlineDevices;
        private IDeviceController deviceController;
        private bool disposed;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ObjectStoreSystemModulesProvider" /> class.
        /// </summary>
        /// <param name="deviceController">The device controller for that we need KRL system modules.</param>
        /// <param name="onlineDevices">The remote knowledge of device info in online.</param>
        /// <param name="credentialProvider">Is used to create a connection to the controller for the credentials.</param>
        internal ObjectStoreSystemModulesProvider([NotNull] IDeviceController deviceController,
            IOnlineDevices onlineDevices, ICredentialProvider credentialProvider)
            : this(deviceController, onlineDevices, new Krl2.Parsing.DirectorySystemModulesCache(),
                new Krl2.Parsing.DefaultSystemModulesProvider(),
                (di, cp) => new FileHandlingFacade(di.BaseAddress, credentialProvider))
            {
            }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ObjectStoreSystemModulesProvider" /> class.
        /// </summary>
        /// <param name="deviceController">The device controller for that we need KRL system modules.</param>
        /// <param name="onlineDevices">The remote knowledge of device info in online.</param>
        /// <param name="systemModulesCache">The cache where to store the fetched system modules.</param>
        /// <param name="defaultSystemModulesProvider">
        ///     Is used to create system modules if the online controller doesn't deliver
        ///     any system modules.
        /// </param>
        /// <param name="fileHandlingFactory">A factory function that can create a file handling facade instance.</param>
        public ObjectStoreSystemModulesProvider([NotNull] IDeviceController deviceController,
            IOnlineDevices onlineDevices,
            [NotNull] ISystemModulesCache systemModulesCache,
            [NotNull] ISystemModulesProvider defaultSystemModulesProvider,
            [CanBeNull] Func<DeviceInfo, ICredentialProvider, IFileHandlingFacade> fileHandlingFactory)
            : base(null, systemModulesCache, defaultSystemModulesProvider, fileHandlingFactory)
        {
            if (deviceController == null)
                throw new ArgumentNullException(nameof(deviceController));
            if (systemModulesCache == null)
                throw new ArgumentNullException(nameof(systemModulesCache));
            if (defaultSystemModulesProvider == null)
                throw new ArgumentNullException(nameof(defaultSystemModulesProvider));

            this.deviceController = deviceController;
            this.onlineDevices = onlineDevices;

            // The subscription keeps this provider alive as long as the controller; Dispose must
            // run to detach it.
            deviceController.PropertyChanged += OnDeviceControllerPropertyChanged;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Dispose managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        ///     If set to false, the method has been called by the
        ///     runtime from inside the finalizer and we should not reference
        ///     other objects. Only unmanaged resources can be disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Guards a second call that would otherwise find the field already cleared.
                    if (deviceController != null)
                        deviceController.PropertyChanged -= OnDeviceControllerPropertyChanged;
                    deviceController = null;
                }
            }

            disposed = true;
        }

        /// <summary>
        ///     When overridden in a derived class, gets the address of the device controller currently under control of a
        ///     Control Server VE instance.
        /// </summary>
        /// <returns> The address of the device controller currently under control of a Control Server VE instance. </returns>
        protected override string GetControllerAddress()
        {
            // The online device is used only when its firmware matches the project controller on
            // major.minor.build; a null address makes the base class skip the online fetch.
            var currentDeviceInfo = GetCurrentDeviceInfo();

            if (currentDeviceInfo == null)
                return null;

            var onlineFirmwareVersion = ParseVersion(currentDeviceInfo.FirmwareVersion);
            var controllerVersion = ParseVersion(deviceController.FirmwareVersion);
            if (onlineFirmwareVersion != null && controllerVersion != null &&
                onlineFirmwareVersion.ToString(3) == controllerVersion.ToString(3))
                return currentDeviceInfo.BaseAddress;
            return null;
        }

        /// <summary>
        ///     When overridden in a derived class, gets the controller type of the controller the system modules or example
        ///     programs relate to.
        /// </summary>
        /// <returns> The controller type of the controller the system modules or example programs relate to. </returns>
        protected override string GetControllerType()
        {
            var type = deviceController?.ControllerType;
            // Any controller type containing an upper-case "V" maps to "VKR C", everything else
            // including null to "KR C"; the check is case-sensitive.
            return type != null && type.Contains("V") ? "VKR C" : "KR C";
        }

        /// <summary>
        ///     When overridden in a derived class, gets the controller version of the controller the system modules or example
        ///     programs relate to.
        /// </summary>
        /// <returns> The controller version of the controller the system modules or example programs relate to. </returns>
        protected override string GetControllerVersion()
        {
            return deviceController?.FirmwareVersion;
        }

        /// <summary>
        ///     Gets the information about the currently active device.
        /// </summary>
        /// <returns>The information about the device that is currently under control of a Control Server VE instance.</returns>
        protected override FullDeviceInfo GetCurrentDeviceInfo()
        {
            if (onlineDevices == null)
                return null;

            // The online lookup is keyed by the project controller, so the same provider follows
            // whichever online device is currently targeted for it.
            return onlineDevices.GetTargetDevice(deviceController);
        }

        private void OnDeviceControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only firmware and type changes alter which system modules apply, so only they
            // trigger a refresh. Both names match the properties the controller raises.
            switch (e.PropertyName)
            {
                case nameof(IDeviceController.FirmwareVersion):
                case nameof(IDeviceController.ControllerType):
                    RaiseSystemModulesChanged();
                    break;
            }
        }
    }
}
