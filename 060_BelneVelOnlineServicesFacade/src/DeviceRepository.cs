/*
 * Keeps a keyed set of devices, each with an online flag, behind one ReaderWriterLockSlim, so that
 * many readers or a single writer use it at a time. Public members only read: they take the read
 * lock and hand out results of Clone, never the stored FullDeviceInfo objects. Internal members
 * change the set under the write lock and store FullDeviceInfo instances built from their argument
 * rather than the argument itself. Members that take the lock log any ApplicationException and
 * rethrow it, except CopyDeviceElements, which only logs it. DeviceElement pairs a device with its
 * flag, and DeviceElementCollection keys these elements by device Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade.Extensions;

namespace BelneVel.OnlineServicesFacade {
    /// <summary>
    /// Represents a keyed collection of <see cref="FullDeviceInfo"/>instances with concurrent access.
    /// </summary>
    public class DeviceRepository {
        /// <summary>
        /// Milliseconds that the indexer and GetDevice wait for the read lock before giving up and
        /// returning null; all other members wait without a limit.
        /// </summary>
        private const int readerTimeout = 100;
        private readonly DeviceElementCollection devices;
        private readonly ReaderWriterLockSlim devicesLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRepository"/> class.
        /// </summary>
        public DeviceRepository() {
            this.devices = new DeviceElementCollection();
        }

        /// <summary>
        /// Internal constructor only used by clone()
        /// </summary>
        internal DeviceRepository(DeviceRepository source) {
            // Reads the source under the source's own lock and rebuilds its elements around cloned
            // devices, so the two repositories share no elements.
            this.devices = new DeviceElementCollection(source.CopyDeviceElements());
        }

        /// <summary>
        /// Gets the device lock.
        /// </summary>
        private ReaderWriterLockSlim DevicesLock {
            get { return this.devicesLock; }
        }

        /// <summary>
        /// Gets the <see cref="FullDeviceInfo"/> with the specified id.
        /// </summary>
        public FullDeviceInfo this[string id] {
            get {
                try {
                    // Returns null when the read lock is not free within readerTimeout. An id that
                    // is not present makes the KeyedCollection indexer throw KeyNotFoundException,
                    // whereas GetDevice returns null in that case.
                    if (this.DevicesLock.TryEnterReadLock(readerTimeout)) {
                        try {
                            return (FullDeviceInfo)this.devices[id].Device.Clone();
                        } finally {
                            this.DevicesLock.ExitReadLock();
                        }
                    }
                    return null;
                } catch (ApplicationException ex) {
                    DebugLogger.WriteError("OnlineServicesFacade", ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the device with the specified id.
        /// </summary>
        /// <param name="id">The device id.</param>
        /// <returns>Returmns the device info or null, if no device present in repository with the specified id</returns>
        public FullDeviceInfo GetDevice(string id) {
            FullDeviceInfo device;
            if (this.DevicesLock.TryEnterReadLock(readerTimeout)) {
                try {
                    // The result is null both when the id is absent and when the lock times out,
                    // so a caller cannot tell these two cases apart.
                    device = this.devices.Contains(id) ? (FullDeviceInfo)this.devices[id].Device.Clone() : null;
                } finally {
                    this.DevicesLock.ExitReadLock();
                }
            } else {
                return null;
            }
            return device;
        }

        /// <summary>
        /// Removes all devices from the repository.
        /// </summary>
        public void Clear() {
            try {
                // Waits without a limit until all readers and writers have left.
                this.DevicesLock.EnterWriteLock();
                try {
                    this.devices.Clear();
                } finally {
                    this.DevicesLock.ExitWriteLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
        }

        /// <summary>
        /// Checks if a device is member of the repository
        /// </summary>
        /// <param name="device">The device to check</param>
        /// <returns>
        /// True: The device is a member of this repository.
        /// False: The device is not a member of this repository
        /// </returns>
        public bool Contains(DeviceInfo device) {
            if (device == null) {
                throw new ArgumentNullException("device");
            }

            return this.Contains(device.Id);
        }

        /// <summary>
        /// Checks if a an device with the specified id is member of the repository
        /// </summary>
        /// <param name="id">Device id of the device to check</param>
        /// <returns>
        /// True: The device is a member of this repository.
        /// False: The device is not a member of this repository
        /// </returns>
        public bool Contains(string id) {
            // Null is rejected before any lock is taken.
            if (id == null) {
                throw new ArgumentNullException("id");
            }

            try {
                this.DevicesLock.EnterReadLock();
                try {
                    return this.devices.Contains(id);
                } finally {
                    this.DevicesLock.ExitReadLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        public ReadOnlyCollection<FullDeviceInfo> GetDevices() {
            return this.GetDevices(false);
        }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <param name="onlyOnline">if set to <c>true</c> [only online].</param>
        /// <returns>Returns all devices, if parameter onlyOnline false, otherwise only the online devices</returns>
        public ReadOnlyCollection<FullDeviceInfo> GetDevices(bool onlyOnline) {
            return this.GetDevices(null, onlyOnline);
        }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="onlyOnline">if set to <c>true</c> [only online].</param>
        /// <returns>Returns all devices, which pass filter and if parameter onlyOnline false, otherwise only the online devices fulfilling filter</returns>
        public ReadOnlyCollection<FullDeviceInfo> GetDevices(DeviceFilter filter, bool onlyOnline) {
            List<FullDeviceInfo> devices;
            try {
                // A null filter lets every device through, and onlyOnline false ignores the flag.
                // For example, with onlyOnline true an element whose IsOnline is false is skipped
                // even when the filter matches it. The Select runs inside AddRange, so the clones
                // are made while the read lock is held.
                this.DevicesLock.EnterReadLock();
                devices = new List<FullDeviceInfo>(this.devices.Count);
                try {
                    devices.AddRange(this.devices
                        .Where(element => (filter == null || filter.Match(element.Device)) && (!onlyOnline || element.IsOnline))
                        .Select(element => (FullDeviceInfo)element.Device.Clone()));
                } finally {
                    this.DevicesLock.ExitReadLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
            // A read-only wrapper over a list built for this call, so later changes to the
            // repository do not show in it.
            return devices.AsReadOnly();
        }

        /// <summary>
        /// Determines whether the specified device is online.
        /// </summary>
        /// <param name="device">The device info.</param>
        /// <returns>
        /// True: Device is online
        /// False: Device is not online or not present in repository
        /// </returns>
        public bool IsOnline(DeviceInfo device) {
            return this.IsOnline(device.Id);
        }

        /// <summary>
        /// Determines whether the specified device id is online.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>
        /// True: Device is online
        /// False: Device is not online or not present in repository
        /// </returns>
        public bool IsOnline(string deviceId) {
            try {
                this.DevicesLock.EnterReadLock();
                try {
                    // An absent id gives false instead of throwing, so "offline" and "unknown"
                    // look the same to callers.
                    return this.devices.Contains(deviceId) && this.devices[deviceId].IsOnline;
                } finally {
                    this.DevicesLock.ExitReadLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
        }

        /// <summary>
        /// Adds a new device, if present in repository nothing happens
        /// </summary>
        /// <param name="device">Device info of device to add</param>
        /// <returns>True, if device was new, false otherwise</returns>
        internal bool Add(FullDeviceInfo device) {
            return this.Add(device, true);
        }

        /// <summary>
        /// Adds the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="isOnline">if set to <c>true</c>, adds the device, otherwise the device will be removed</param>
        /// <returns>True, if device was new, false otherwise</returns>
        internal bool Add(FullDeviceInfo device, bool isOnline) {
            try {
                this.DevicesLock.EnterWriteLock();
                try {
                    // A new id gets an element with the given flag, including false, and the call
                    // returns true. An existing id keeps its element; its flag and device are
                    // replaced and the call returns false.
                    if (!this.devices.Contains(device.Id)) {
                        this.devices.Add(new DeviceElement(new FullDeviceInfo(device), isOnline));
                        return true;
                    }

                    // reset the device to update
                    this.devices[device.Id].IsOnline = isOnline;
                    this.devices[device.Id].Device = new FullDeviceInfo(device);
                    return false;
                } finally {
                    this.DevicesLock.ExitWriteLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
        }

        /// <summary>
        /// Updates the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="isOnline">if set to <c>true</c> [online].</param>
        /// <returns>Returns the repository changes</returns>
        internal RepositoryChangeType Update(FullDeviceInfo device, bool isOnline) {
            try {
                this.DevicesLock.EnterWriteLock();
                try {
                    // Traced cases: id absent and isOnline false gives NoChanges and stores
                    // nothing; id absent and isOnline true gives Added. If the id is present, a
                    // changed flag or an IsEqual difference gives Modified, otherwise NoChanges.
                    // In every present case the stored device is replaced by the new one.
                    var newDevice = new FullDeviceInfo(device);
                    string key = newDevice.Id;
                    if (!this.devices.Contains(key)) {
                        if (!isOnline) {
                            return RepositoryChangeType.NoChanges;
                        }

                        this.devices.Add(new DeviceElement(newDevice, true));
                        return RepositoryChangeType.Added;
                    }

                    // The flag difference is taken before the flag is overwritten on the next
                    // line.
                    bool result = this.devices[key].IsOnline != isOnline;

                    this.devices[key].IsOnline = isOnline;

                    // Compared against the old stored device, so this must come before that device
                    // is replaced; once result is true, IsEqual is not called.
                    result = result || !newDevice.IsEqual(this.devices[key].Device);

                    this.devices[key].Device = newDevice;

                    return result ? RepositoryChangeType.Modified : RepositoryChangeType.NoChanges;
                } finally {
                    this.DevicesLock.ExitWriteLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
        }

        /// <summary>
        /// Removes the specified device, if present in repository.
        /// (Alternatively to setting online to false)
        /// </summary>
        /// <param name="device">Device info of device to remove</param>
        /// <returns>True, if device was present and removed</returns>
        internal bool Remove(FullDeviceInfo device) {
            return this.Remove(device.Id);
        }

        /// <summary>
        /// Removes device for the specified id, if it is present, in repository.
        /// (Alternatively to setting online to false)
        /// </summary>
        /// <param name="key">Device id of the device to remove</param>
        /// <returns>True, if device was present and removed</returns>
        internal bool Remove(string key) {
            try {
                this.DevicesLock.EnterWriteLock();
                try {
                    // False when no element has this key.
                    return this.devices.Remove(key);
                } finally {
                    this.DevicesLock.ExitWriteLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the device info.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>Returns a copy of the updated device info, if the device is present in repository, otherwise null</returns>
        internal FullDeviceInfo SetDeviceInfo(FullDeviceInfo device) {
            try {
                this.DevicesLock.EnterWriteLock();
                try {
                    // Only the name, description, cell fields and cell members are copied onto the
                    // stored device; all its other fields keep their values. The stored object is
                    // changed in place, whereas Add and Update replace it.
                    if (this.devices.Contains(device.Id)) {
                        var oldDevice = this.devices[device.Id].Device;
                        oldDevice.Name = device.Name;
                        oldDevice.Description = device.Description;

                        // Cell name and description follow CellId: when CellId is null all three
                        // are cleared, even if the argument carries a name or a description.
                        if (device.CellId != null) {
                            oldDevice.CellId = device.CellId;
                            oldDevice.CellName = device.CellName;
                            oldDevice.CellDescription = device.CellDescription;
                        } else {
                            oldDevice.CellId = null;
                            oldDevice.CellName = null;
                            oldDevice.CellDescription = null;
                        }

                        // A null member list becomes an empty array; otherwise the array is
                        // cloned, so the stored device does not share the caller's array.
                        oldDevice.CellMembers = device.CellMembers != null ? (string[])device.CellMembers.Clone() : new string[0];

                        // The clone is taken under the write lock, so the caller sees exactly the
                        // values just written.
                        return (FullDeviceInfo)oldDevice.Clone();
                    }

                    return null;
                } finally {
                    this.DevicesLock.ExitWriteLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the device online state, if device is present in repository
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="isOnline">if set to <c>true</c> [online].</param>
        internal bool SetOnline(FullDeviceInfo device, bool isOnline) {
            if (device == null) {
                throw new ArgumentNullException("device");
            }

            return this.SetOnline(device.Id, isOnline);
        }

        /// <summary>
        /// Sets the device online state, if device for specified id is present in repository
        /// </summary>
        /// <param name="id">The id of a device.</param>
        /// <param name="isOnline">if set to <c>true</c> [online].</param>
        internal bool SetOnline(string id, bool isOnline) {
            if (id == null) {
                throw new ArgumentNullException("id");
            }

            try {
                this.DevicesLock.EnterWriteLock();
                try {
                    // An absent id returns false without changing anything.
                    if (!this.devices.Contains(id)) {
                        return false;
                    }

                    // The result is true when the stored flag already equalled isOnline and false
                    // when it changed. For example, a stored true with isOnline false returns
                    // false and leaves the flag false; an absent id also returns false.
                    var result = this.devices[id].IsOnline == isOnline;

                    this.devices[id].IsOnline = isOnline;

                    return result;
                } finally {
                    this.DevicesLock.ExitWriteLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
                throw;
            }
        }

        /// <summary>
        /// Used by the copy constructor. An ApplicationException is logged here but not rethrown,
        /// so the copy may hold only the elements collected before the failure, or none.
        /// </summary>
        private IEnumerable<DeviceElement> CopyDeviceElements() {
            var result = new List<DeviceElement>(this.devices.Count);
            try {
                this.DevicesLock.EnterReadLock();
                try {
                    result.AddRange(this.devices.Select(t => new DeviceElement((FullDeviceInfo)t.Device.Clone(), t.IsOnline)));
                } finally {
                    this.DevicesLock.ExitReadLock();
                }
            } catch (ApplicationException ex) {
                DebugLogger.WriteError("OnlineServicesFacade", ex);
            }

            return result;
        }
    }

    /// <summary>
    /// Device Element. Holds all Information for one Single device. Device Info, Online State.
    /// </summary>
    internal class DeviceElement {
        /// <summary>
        /// Stores the given device as is; the repository callers pass a freshly built or cloned
        /// instance.
        /// </summary>
        internal DeviceElement(FullDeviceInfo device, bool isOnline) {
            this.Device = device;
            this.IsOnline = isOnline;
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        public FullDeviceInfo Device { get; internal set; }

        /// <summary>
        /// Changed in place, and the repository only does so under its write lock.
        /// </summary>
        public bool IsOnline { get; set; }
    }

    /// <summary>
    /// A keyed collection of devices.
    /// </summary>
    internal class DeviceElementCollection : KeyedCollection<string, DeviceElement> {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceElementCollection"/> class.
        /// </summary>
        public DeviceElementCollection() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceElementCollection"/> class.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="isOnline">if set to <c>true</c> [online].</param>
        public DeviceElementCollection(IEnumerable<FullDeviceInfo> items, bool isOnline) {
            this.AddRange(items, isOnline);
        }

        public DeviceElementCollection(IEnumerable<DeviceElement> items) {
            this.AddRange(items);
        }

        /// <summary>
        /// KeyedCollection.Add throws ArgumentException on a duplicate Id, and the items added
        /// before that one stay in the collection.
        /// </summary>
        public void AddRange(IEnumerable<DeviceElement> items) {
            foreach (var item in items) {
                this.Add(item);
            }
        }

        public void AddRange(IEnumerable<FullDeviceInfo> items, bool isOnline) {
            foreach (var item in items) {
                this.Add(new DeviceElement(item, isOnline));
            }
        }

        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>
        /// The key for the specified element.
        /// </returns>
        protected override string GetKeyForItem(DeviceElement item) {
            // The key is read from the device when the element is added. Add and Update look up an
            // element by the new device's Id before replacing its device.
            return item.Device.Id;
        }
    }
}
