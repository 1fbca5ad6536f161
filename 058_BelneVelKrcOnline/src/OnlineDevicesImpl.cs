/*
 * Keeps the online view of target devices for the open project. A single DeviceWatcher, created on
 * first use and seeded with addresses from the address persistence adapter, answers every device,
 * cell and online-state query. The project's cell, set through SetCell, supplies device
 * controllers: their base addresses are added to monitoring, and their identity fields are synced
 * from discovered device info. Discovery events from the watcher raise TargetDevicesChanged and
 * record reached or not-reached addresses in the persistence adapter, which is saved on Dispose.
 * On request, the project info, the cell's controllers and the current target cell are combined
 * into a ProjectDescription.
 */
namespace BelneVel.KrcOnline {
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Online;
    using BelneVel.Contracts;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Contracts.Discovery;
    using BelneVel.DeploymentPackage;
    using BelneVel.OnlineServicesFacade;
    using Syritia.Components;
    using Syritia.ObjectStore.Model;
    using JetBrains.Annotations;
    using DeviceFilter = Contracts.Discovery.DeviceFilter;
    using Version = BelneVel.Contracts.Version;

    internal class OnlineDevicesImpl : IOnlineDevices, IDisposable {
        #region members

        protected readonly DebugLogger onlineDebugLog = new DebugLogger("BelneVel.Online", 0, System.Diagnostics.TraceEventType.Information, "Deployment Card:", -1);
        private readonly KrcOnlineComponent component;
        private IAddressPersistenceAdapter persistenceAdapter;
        private bool disposed = false;
        /// <summary>
        /// Created on first read of AllDeviceWatcher; Dispose unsubscribes its two events and
        /// resets it to null.
        /// </summary>
        private DeviceWatcher watchAll;

        /// <summary>
        /// Cell description of the current project. null means no target known.
        /// </summary>
        private ICell theCell;

        #endregion

        #region contructor
        public OnlineDevicesImpl(KrcOnlineComponent component) {
            if (component == null)
                throw new ArgumentNullException("component");
            this.component = component;
        }

        /// <summary>
        /// The finalizer passes false, so the adapter is not saved and the handlers are not
        /// detached; only the watcher reference and the disposed flag are reset.
        /// </summary>
        ~OnlineDevicesImpl() => Dispose(false);
        #endregion

        /// <summary>
        /// Notify the target devices have changed
        /// </summary>
        public event EventHandler TargetDevicesChanged;

        /// <summary>
        /// Dispose the implementation.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets access on the device discovery for all devices.
        /// </summary>
        public IDeviceWatcher AllDeviceWatcher {
            get {
                if (this.watchAll == null) {
                    // The watcher is seeded with every persisted address so those devices are
                    // probed again. CredentialProvider is null if the site's service is missing or
                    // is not an ICredentialProvider.
                    this.watchAll = new DeviceWatcher(DeviceFilter.All, this.AddressPersistenceAdapter.GetAllAddresses()) {
                        CredentialProvider = this.component.Site.GetService(typeof(ICredentialProvider)) as ICredentialProvider
                    };
                    // Both handlers keep the persistence adapter in step with discovery results;
                    // Dispose detaches them.
                    this.watchAll.DevicesChangedEvent += this.OnDiscoverDevicesChanged;
                    this.watchAll.DeviceNotReached += this.OnDeviceNotReached;
                }
                return this.watchAll;
            }
        }

        public ProjectDescription CurrentProject {
            get {
                ProjectInfo projectInfo = this.GetCurrentProjectInternal();
                // Without an open solution there is no project description at all, even when a
                // cell is set.
                if (projectInfo == null)
                    return null;

                var deviceControllers = this.GetDeviceControllersInternal();
                var theCell = this.GetCurrentTargetCellInternal();
                return new ProjectDescription(projectInfo, deviceControllers, theCell);
            }
        }

        public DeviceInfo GetKnownTargetInfo(IDeviceController deviceCtrl) {
            if (deviceCtrl == null)
                return null;

            // Built only from the controller's stored fields, not from discovery, so it reflects
            // what the project itself knows about the device.
            var result = new DeviceInfo { BaseAddress = deviceCtrl.BaseAddress, Id = deviceCtrl.Identifier };
            if (this.theCell != null && !string.IsNullOrEmpty(this.theCell.Identifier))
                result.CellId = this.theCell.Identifier;

            // Validation fails when both Id and BaseAddress are empty; the caller then gets null
            // rather than an empty DeviceInfo.
            return ValidateDeviceInfo(result) ? result : null;
        }

        public CellDescriptionCollection GetTargetCells() {
            var result = new CellDescriptionCollection();
            var devices = this.GetTargetDevices();
            foreach (FullDeviceInfo device in devices) {
                // Devices without a cell are skipped. Each cell is added once: the first device
                // seen with a given CellId supplies the CellDescription. For example, devices
                // A(c1), B(no cell), C(c1) and D(c2) give two cells, built from A and D.
                if (string.IsNullOrEmpty(device.CellId))
                    continue;
                if (result.Contains(device.CellId))
                    continue;

                CellDescription cellDescr = new CellDescription(device);
                result.Add(cellDescr);
            }

            return result;
        }

        public FullDeviceInfo GetTargetDevice(IDeviceController device) {
            var deviceInfo = this.GetKnownTargetInfo(device);
            // A controller known only by its base address has no Id here, so it is never matched
            // and the result is null.
            if (deviceInfo != null && deviceInfo.Id != null) {
                DeviceInfoCollection devices = this.GetTargetDevices();
                if (devices.Contains(deviceInfo.Id)) {
                    // Update baseAddress
                    if (devices[deviceInfo.Id].BaseAddress != device.BaseAddress) {
                        device.BaseAddress = devices[deviceInfo.Id].BaseAddress;
                    }

                    return devices[deviceInfo.Id];
                }
            }
            return null;
        }

        public DeviceInfoCollection GetTargetDevices() {
            // A new collection is built on each call; the device entries themselves come from the
            // watcher.
            var result = new DeviceInfoCollection();
            result.AddRange(this.AllDeviceWatcher.GetAllDevices());
            return result;
        }

        public DeviceInfoCollection GetTargetDevices(string cellId) {
            var result = new DeviceInfoCollection();
            result.AddRange(this.AllDeviceWatcher.GetDevices(new DeviceFilter(cellId)));
            return result;
        }

        public bool IsOnline(IDeviceController deviceController) {
            FullDeviceInfo device = this.GetTargetDevice(deviceController);
            return IsOnline(device);
        }

        /// <summary>
        /// A null device counts as offline; otherwise the watcher decides.
        /// </summary>
        public bool IsOnline(DeviceInfo device) => device != null && this.AllDeviceWatcher.IsOnline(device);

        /// <summary>
        /// Gets an updated <see cref="DeviceInfo"/> from the specified device.
        /// </summary>
        /// <param name="deviceInfo">The device to refresh.</param>
        /// <returns>The refreshed <see cref="DeviceInfo"/> or <c>null</c> if the device could not be refreshed.</returns>
        public DeviceInfo Refresh([NotNull] DeviceInfo deviceInfo) {
            if (deviceInfo == null)
                throw new ArgumentNullException("deviceInfo");

            return this.AllDeviceWatcher.Refresh(deviceInfo);
        }

        public void SetDeviceInfo(DeviceInfo target, CellDescription cell) => this.SetDeviceInfo(target, cell, null, null);

        public void SetDeviceInfo(DeviceInfo target, CellDescription cell, string name, string description) {
            // A device the watcher already knows is edited through the first entry matching it. An
            // unknown device is wrapped in a new FullDeviceInfo before being handed to the
            // watcher.
            var deviceInfo = this.AllDeviceWatcher.Contains(target) ? this.AllDeviceWatcher.GetDevices(new DeviceFilter(target))[0] : new FullDeviceInfo(target);
            if (cell != null) {
                deviceInfo.CellId = cell.Id;
                deviceInfo.CellName = cell.Name;
                deviceInfo.CellDescription = cell.Description;
            } else {
                deviceInfo.CellId = null;
                deviceInfo.CellName = null;
                deviceInfo.CellDescription = null;
            }
            // A null name or description keeps the existing value; an empty string does overwrite
            // it.
            if (name != null)
                deviceInfo.Name = name;
            if (description != null)
                deviceInfo.Description = description;
            this.AllDeviceWatcher.SetDeviceInfo(deviceInfo);
        }

        public bool SetKnownTargetInfo(IDeviceController deviceCtrl, DeviceInfo deviceInfo) {
            bool result = false;
            if (deviceCtrl == null)
                throw new ArgumentNullException("deviceInfo");
            // A null deviceInfo passes validation and leads to the clearing branch below.
            if (!ValidateDeviceInfo(deviceInfo))
                throw new ArgumentException("deviceInfo is not valid! At least the Id and the BaseAddress has to be defined!");
            if (deviceInfo != null) {
                // result becomes true as soon as any controller field is changed, which tells the
                // caller the controller was modified.
                if (deviceCtrl.Identifier != deviceInfo.Id) {
                    deviceCtrl.Identifier = deviceInfo.Id;
                    result = true;
                }

                if (deviceCtrl.BaseAddress != deviceInfo.BaseAddress) {
                    deviceCtrl.BaseAddress = deviceInfo.BaseAddress;
                    result = true;
                }

                var fullDeviceInfo = deviceInfo as FullDeviceInfo;
                if (fullDeviceInfo != null) {
                    if (deviceCtrl.SerialNumber != fullDeviceInfo.Serialnumber) {
                        deviceCtrl.SerialNumber = fullDeviceInfo.Serialnumber;
                        result = true;
                    }

                    if (!string.IsNullOrEmpty(fullDeviceInfo.FirmwareVersion)) {
                        // At the moment a firmware version on RDC is given as <Major.Minor.Build-Revision>
                        // Therefore the build will be set constantly to 999 so we have to remove 
                        // the last filed (revision)
                        string modifier;
                        // Only the first three fields of the parsed version are kept as the string
                        // to store.
                        Version ver = Version.ExtendedParse(fullDeviceInfo.FirmwareVersion, out modifier);
                        string fwVersion = ver.ToString(3);

                        if (!string.IsNullOrEmpty(deviceCtrl.FirmwareVersion)) {
                            Version ctrlVer = Version.ExtendedParse(deviceCtrl.FirmwareVersion, out modifier);
                            // Set new version only if the build ahs changed of an exising one
                            if (ver.Major == ctrlVer.Major && ver.Minor == ctrlVer.Minor && ver.Build != ctrlVer.Build) {
                                deviceCtrl.FirmwareVersion = fwVersion;
                                result = true;
                            }
                        } else {
                            // When no version is stored, the device's shortened value is taken as
                            // it is.
                            if (deviceCtrl.FirmwareVersion != fwVersion) {
                                deviceCtrl.FirmwareVersion = fwVersion;
                                result = true;
                            }
                        }

                    }
                }
            } else {
                // Without device info, the identity fields are set to empty strings rather than
                // null; the firmware version is left as it is.
                if (!string.IsNullOrEmpty(deviceCtrl.Identifier)) {
                    deviceCtrl.Identifier = string.Empty;
                    result = true;
                }

                if (!string.IsNullOrEmpty(deviceCtrl.BaseAddress)) {
                    deviceCtrl.BaseAddress = string.Empty;
                    result = true;
                }

                if (!string.IsNullOrEmpty(deviceCtrl.SerialNumber)) {
                    deviceCtrl.SerialNumber = string.Empty;
                    result = true;
                }
            }
            return result;
        }

        public void SetTargetCell(CellDescription newCell) {
            // Without a current cell the call does nothing. A null newCell clears only the
            // identifier; the name and description keep their old values.
            if (this.theCell != null) {
                this.theCell.Identifier = newCell?.Id;
                if (newCell != null) {
                    this.theCell.DisplayName = newCell.Name;
                    this.theCell.Description = newCell.Description;
                }
            }
        }

        protected IAddressPersistenceAdapter AddressPersistenceAdapter {
            get {
                // Created on first use, so Dispose saves it only if discovery or a query ever
                // touched it.
                return this.persistenceAdapter ?? (this.persistenceAdapter = new AddressPersistenceAdapter());
            }
        }

        public IDeviceWatcher CreateDeviceWatcher(DeviceFilter filter) {
            // Unlike AllDeviceWatcher, this watcher is not seeded with persisted addresses, gets
            // no credential provider, and its events are not handled here.
            return new DeviceWatcher(filter);
        }

        internal void SetCell(ICell newCell) {
            // A null cell just clears the target; no monitoring address is removed here.
            this.theCell = newCell;
            if (this.theCell == null) {
                return;
            }
            foreach (IDeviceController device in this.theCell.DeviceControllers.Where(device => !string.IsNullOrEmpty(device.BaseAddress))) {
                // Only controllers with a base address are added to monitoring.
                AllDeviceWatcher.AddMonitoringAddress(device.BaseAddress, true);
            }
        }

        protected virtual void Dispose(bool disposing) {
            if (!this.disposed) {
                try {
                    if (disposing) {
                        // Saves the address state gathered by the event handlers; this is skipped
                        // when the adapter was never created.
                        this.persistenceAdapter?.Save();
                        if (this.watchAll != null) {
                            this.watchAll.DevicesChangedEvent -= this.OnDiscoverDevicesChanged;
                            this.watchAll.DeviceNotReached -= this.OnDeviceNotReached;
                        }
                    }
                } finally {
                    // Running in finally marks the object as disposed even if saving throws, so a
                    // second Dispose does not retry the save.
                    this.watchAll = null;
                    this.disposed = true;
                }
            }
        }

        private static bool ValidateCellDescription(CellDescription description) {
            if (description == null) {
                return false;
            }

            if (string.IsNullOrEmpty(description.Id)) {
                return false;
            }

            return true;
        }

        private static bool ValidateDeviceInfo(DeviceInfo target) {
            if (target == null) {
                // Null is treated as valid, which lets SetKnownTargetInfo accept null to clear a
                // controller. Only a non-null info with neither Id nor BaseAddress fails.
                return true;
            }
            // Id or BaseAddress has to be set
            if (string.IsNullOrEmpty(target.Id) && string.IsNullOrEmpty(target.BaseAddress)) {
                return false;
            }
            return true;
        }

        private ProjectInfo GetCurrentProjectInternal() {
            ISolution solution = this.component.ObjectStore.Solution;
            if (solution == null || !solution.IsOpen) {
                return null;
            }
            ISolutionInfo solutionInfo = KrcOnlineComponent.GetSolutionMetaData(solution);
            ProjectInfo projectInfo = ProjectAccess.Instance.CreatetProjectInfo(solution.ConnectionString, solutionInfo);
            return projectInfo;
        }

        private CellDescription GetCurrentTargetCellInternal() {
            // An empty identifier is treated the same as having no cell.
            if (theCell == null || string.IsNullOrEmpty(theCell.Identifier)) {
                return null;
            }
            CellDescription currentTargetCell = new CellDescription(theCell.Identifier, theCell.DisplayName, theCell.Description);

            if (!ValidateCellDescription(currentTargetCell)) {
                return null;
            }
            return currentTargetCell;
        }

        private IList<IDeviceController> GetDeviceControllersInternal() {
            var result = new List<IDeviceController>();
            if (this.theCell != null) {
                result.AddRange(this.theCell.DeviceControllers);
            }

            return result;
        }

        private void OnDeviceNotReached(object sender, DevicesEventArgs e) {
            try {
                // Entries without an address cannot be recorded. Any failure while persisting is
                // traced and swallowed, so it does not propagate out of the watcher's event.
                if (e.DeviceInfo == null || e.DeviceInfo.BaseAddress == null) {
                    return;
                }
                this.AddressPersistenceAdapter.NotReached(e.DeviceInfo.BaseAddress);
            } catch (Exception) {
                System.Diagnostics.Trace.TraceError("Persisting address in OnlineDevices failed ");
            }
        }

        private void OnDiscoverDevicesChanged(object sender, DevicesChangedEventArgs e) {
            // Raise event FIRST to consider EventArgs even on Exception.
            this.TargetDevicesChanged?.Invoke(this, EventArgs.Empty);

            try {
                // Cleared and Refreshed changes are not recorded as reached. Other change types
                // are recorded when their device has an address.
                if (e.ChangeType == RepositoryChangeType.Cleared || e.ChangeType == RepositoryChangeType.Refreshed) {
                    return;
                }
                if (e.Device == null || e.Device.BaseAddress == null) {
                    return;
                }

                this.AddressPersistenceAdapter.Reached(e.Device.BaseAddress);
            } catch (Exception) {
                System.Diagnostics.Trace.TraceError("Persisting address in OnlineDevices failed ");
            }
        }
    }
}
