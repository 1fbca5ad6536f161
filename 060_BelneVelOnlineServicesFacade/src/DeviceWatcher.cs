using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.DiscoveryService.Client;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Class for finding devices in the current network and watching for their repeating availability.
    /// </summary>
    public class DeviceWatcher : IDeviceWatcher, IDisposable
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceWatcher"/> class.
        /// </summary>
        /// <param name="filter">The filter for devices in the current network.</param>
        public DeviceWatcher([NotNull] DeviceFilter filter)
            : this(filter, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceWatcher"/> class.
        /// </summary>
        /// <param name="filter">The filter for devices in the current network.</param>
        /// <param name="credentialProvider">The credential provider.</param>
        public DeviceWatcher([NotNull] DeviceFilter filter, [CanBeNull]ICredentialProvider credentialProvider)
            : this(filter, null, credentialProvider)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceWatcher"/> class.
        /// </summary>
        /// <param name="filter">The filter for devices in the current network.</param>
        /// <param name="knownAddresses">Non-discoverable IP-addresses.</param>
        public DeviceWatcher([NotNull] DeviceFilter filter, IEnumerable<string> knownAddresses)
            : this(filter, knownAddresses, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceWatcher"/> class.
        /// </summary>
        /// <param name="filter">The filter for devices in the current network.</param>
        /// <param name="knownAddresses">Non-discoverable IP-addresses.</param>
        /// <param name="credentialProvider">The credential provider.</param>
        public DeviceWatcher([NotNull] DeviceFilter filter, IEnumerable<string> knownAddresses, [CanBeNull]ICredentialProvider credentialProvider)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            Filter = filter;
            // Seconds, as used in Probe.
            ProbeDuration = 10;

            CredentialProvider = credentialProvider;

            probeLock = new object();
            repository = new DeviceRepository();
            addressesLock = new object();
            // Case-insensitive comparison makes host names differing only in letter case count as
            // one address.
            addresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (knownAddresses != null)
            {
                foreach (var address in knownAddresses)
                {
                    addresses.Add(address);
                }
            }

            // During the first probe, addresses reported by devices are added to monitoring, and
            // addresses that fail to answer are dropped and reported through DeviceNotReached.
            firstProbe = true;
            // This static event keeps the instance reachable until Dispose unsubscribes, so the
            // finalizer cannot run while it is subscribed.
            NetworkChange.NetworkAddressChanged += OnNetworkAdressChanged;
            // Network changes go through this invoker instead of calling Reset directly; its
            // callback ignores the string argument.
            delayedProbeInvoker = new DelayInvoker<string>(_ => EnsureReset(), 2000);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DeviceWatcher"/> class.
        /// </summary>
        ~DeviceWatcher()
        {
            Dispose(false);
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Gets or sets the credential provider.
        /// </summary>
        public ICredentialProvider CredentialProvider { get; set; }

        #endregion properties

        #region events

        /// <summary>
        /// Occurs if an address wasn't reached.
        /// </summary>
        public event EventHandler<DevicesEventArgs> DeviceNotReached;

        /// <summary>
        /// Occurs when repository was changed.
        /// </summary>
        public event EventHandler<DevicesChangedEventArgs> DevicesChangedEvent;

        #endregion events

        #region IDeviceWatcher

        /// <inheritdoc cref="IDeviceWatcher"/>
        public DeviceFilter Filter { get; }

        /// <inheritdoc cref="IDeviceWatcher"/>
        public bool IsProbing { get; private set; }

        /// <inheritdoc cref="IDeviceWatcher"/>
        public int ProbeDuration { get; set; }

        /// <inheritdoc/>
        public void Probe()
        {
            // Checking and setting IsProbing under one lock lets only one probe run at a time; a
            // second call returns at once.
            lock (probeLock)
            {
                if (IsProbing)
                {
                    return;
                }

                IsProbing = true;
            }

            // StopProbing sets the finder to null, so a new finder is built and subscribed after
            // every Reset.
            if (finder == null)
            {
                finder = new DeviceFinder();
                finder.HelloEvent += OnFinderHello;
                finder.ByeEvent += OnFinderBye;
            }

            var addressCacheProbeQueue = new BlockingCollection<DeviceInfo>();
            var foundDevicesProbeQueue = new BlockingCollection<DeviceInfo>();
            lock (addressesLock)
            {
                foreach (var address in addresses)
                {
                    addressCacheProbeQueue.Add(new DeviceInfo { BaseAddress = address });
                }
            }

            // Completing this queue at once lets its six workers finish when the known addresses
            // are drained; without it WhenAll never completes and ProbeCompleted never runs.
            addressCacheProbeQueue.CompleteAdding();

            // The first probe after construction waits twice as long for discovery answers: with
            // ProbeDuration 10 that is 20 seconds, later probes 10.
            var probeTime = TimeSpan.FromSeconds(firstProbe ? ProbeDuration * 2 : ProbeDuration);

            // The discovered-device queue is completed only by the finder's completion callback,
            // so its two workers keep waiting until discovery ends.
            finder.BeginProbe(Filter, probeTime, d => AddFinderDeviceToProbeQueue(d, foundDevicesProbeQueue), _ => foundDevicesProbeQueue.CompleteAdding(), null);

            var tasks = new List<Task>(6);

            for (var i = 0; i < 6; i++)
            {
                var t = Task.Run(() => QueryFullDeviceInfos(addressCacheProbeQueue));
                tasks.Add(t);
            }

            for (var i = 0; i < 2; i++)
            {
                var t = Task.Run(() => QueryFullDeviceInfos(foundDevicesProbeQueue));
                tasks.Add(t);
            }

            // The continuation runs whether the workers succeed or fault, so IsProbing is always
            // cleared once all eight have finished.
            Task.WhenAll(tasks).ContinueWith(ProbeCompleted);
        }

        /// <inheritdoc/>
        public DeviceInfo Refresh([NotNull] DeviceInfo deviceInfo)
        {
            if (deviceInfo == null) throw new ArgumentNullException("deviceInfo");

            var retVal = QueryFullDeviceInfo(deviceInfo);
            return retVal;
        }

        /// <inheritdoc/>
        public void Reset()
        {
            // StopProbing must clear IsProbing before Probe below, or Probe would return without
            // starting.
            repository.Clear();
            StopProbing();
            RaiseDevicesChangedEvent(RepositoryChangeType.Cleared, null);
            Probe();
        }

        /// <inheritdoc/>
        public void AddMonitoringAddress(string ipAddress)
        {
            AddMonitoringAddress(ipAddress, false);
        }

        /// <inheritdoc/>
        public bool AddMonitoringAddress(string ipAddress, bool getDeviceInformation)
        {
            // A null address throws here; trimming makes " host " match the stored "host".
            var address = ipAddress.Trim();
            lock (addressesLock)
            {
                // The availability check below can take a DNS lookup, so the lock is released
                // meanwhile and Add reports whether another thread added the address in between.
                if (addresses.Contains(address))
                {
                    return false;
                }
            }

            // With getDeviceInformation false the address is stored without any validation.
            if (getDeviceInformation && !IsAddressAvailable(address))
            {
                return false;
            }

            lock (addressesLock)
            {
                var added = addresses.Add(address);
                if (added && getDeviceInformation)
                {
                    // Task.Run only schedules the query, so the device query itself runs outside
                    // the lock.
                    Task.Run(() => QueryFullDeviceInfo(new DeviceInfo { BaseAddress = address }));
                }
            }

            return true;
        }

        /// <inheritdoc/>
        public bool AddMonitoringAddress(FullDeviceInfo ipAddress)
        {
            var address = ipAddress.BaseAddress;
            lock (addressesLock)
            {
                if (addresses.Contains(address))
                {
                    return false;
                }
            }

            if (!IsAddressAvailable(address))
            {
                return false;
            }

            lock (addressesLock)
            {
                var added = addresses.Add(address);
                if (added)
                {
                    // Unlike the string overload, the device is not queried; the given info is
                    // stored as online.
                    UpdateDeviceRepository(ipAddress, true);
                }
            }

            return true;
        }

        /// <inheritdoc/>
        public bool Contains([NotNull] DeviceInfo device)
        {
            if (device == null) throw new ArgumentNullException("device");

            var retVal = repository.Contains(device);
            return retVal;
        }

        /// <inheritdoc/>
        public bool Contains(string id)
        {
            // Null and empty ids are both rejected.
            if (string.IsNullOrEmpty(id)) throw new ArgumentException("id");

            var retVal = repository.Contains(id);
            return retVal;
        }

        /// <inheritdoc/>
        public ReadOnlyCollection<FullDeviceInfo> GetAllDevices()
        {
            var retVal = repository.GetDevices();
            return retVal;
        }

        /// <inheritdoc/>
        public FullDeviceInfo GetDevice(string id)
        {
            var retVal = repository.GetDevice(id);
            return retVal;
        }

        /// <inheritdoc/>
        public ReadOnlyCollection<FullDeviceInfo> GetDevices([NotNull] DeviceFilter filter)
        {
            if (filter == null) throw new ArgumentNullException("filter");

            var retVal = repository.GetDevices(filter, false);
            return retVal;
        }

        /// <inheritdoc/>
        public ReadOnlyCollection<FullDeviceInfo> GetDevices([NotNull] DeviceFilter filter, bool onlyOnline)
        {
            if (filter == null) throw new ArgumentNullException("filter");

            var retVal = repository.GetDevices(filter, onlyOnline);
            return retVal;
        }

        /// <inheritdoc/>
        public ReadOnlyCollection<FullDeviceInfo> GetOnlineDevices()
        {
            var retVal = repository.GetDevices(true);
            return retVal;
        }

        /// <inheritdoc/>
        public bool IsOnline([NotNull] DeviceInfo device)
        {
            if (device == null) throw new ArgumentNullException("device");

            var retVal = repository.IsOnline(device);
            return retVal;
        }

        /// <inheritdoc/>
        public void RemoveMonitoringAddress(string ipAddress)
        {
            lock (addressesLock)
            {
                addresses.Remove(ipAddress);
            }
        }

        /// <inheritdoc/>
        public void SetDeviceInfo(FullDeviceInfo device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // Set device info on the device itself.
            using (var deviceInfoFacade = new DeviceInfoFacade(device, CredentialProvider))
            {
                deviceInfoFacade.SetDeviceInfo(device);
            }

            // Update the same info in the repository.
            var result = repository.SetDeviceInfo(device);
            // Only a non-null result from the repository raises Updated.
            if (result != null)
            {
                RaiseDevicesChangedEvent(RepositoryChangeType.Updated, result);
            }
        }

        /// <inheritdoc/>
        public bool TestOnline(IEnumerable<FullDeviceInfo> devices)
        {
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            var testResult = true;
            // Materialized once so Except below compares against the very same objects that were
            // checked.
            var deviceInfos = devices.ToList();
            // Each check may do a DNS lookup, one device after another.
            var validAddresses = deviceInfos.Where(dev => IsAddressAvailable(dev.BaseAddress)).ToList();
            var skippedDevices = deviceInfos.Except(validAddresses);
            foreach (var device in skippedDevices)
            {
                SetOffline(device);
                testResult = false;
            }

            // Only devices that passed the check are queried; every answer marks its device online
            // and every error marks its target offline, so the result is false if any device was
            // skipped or failed.
            using (var facade = new DeviceInfoGroupFacade(validAddresses))
            {
                foreach (var info in facade.GetDeviceInfos())
                {
                    UpdateDeviceRepository(info, true);
                }

                var errorDevices = facade.Errors.Select(oEx => oEx.TargetDevice);
                foreach (var dev in errorDevices)
                {
                    SetOffline(dev);
                    testResult = false;
                }
            }

            return testResult;
        }

        #endregion IDeviceWatcher

        #region IDisposable implementation

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable implementation

        #region IDisposable
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (disposed)
            {
                return;
            }

            // Errors while unsubscribing or clearing are swallowed so the disposed flag is always
            // set.
            try
            {
                // From the finalizer no managed objects are touched.
                if (disposing)
                {
                    if (finder != null)
                    {
                        finder.HelloEvent -= OnFinderHello;
                        finder.ByeEvent -= OnFinderBye;

                        if (!finder.IsDisposed)
                        {
                            finder.Dispose();
                        }
                    }

                    NetworkChange.NetworkAddressChanged -= OnNetworkAdressChanged;
                    repository.Clear();
                }
            }
            catch (Exception)
            {
            }

            // Set disposed flag.
            disposed = true;
        }
        #endregion IDisposable

        #region implementation members

        /// <summary>
        /// Check, if the specified address is a valid address.
        /// </summary>
        /// <param name="address">The address to test.</param>
        /// <returns><c>true</c> if the address is valid. Otherwise <c>false</c>.</returns>
        private static bool IsAddressAvailable(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }

            // Longer strings are rejected before any regex or DNS work.
            if (address.Length > 126)
            {
                return false;
            }

            var ipResult = IpAddrRegex.Match(address);
            if (!ipResult.Success)
            {
                var hostResult = HostNameRegex.Match(address);
                if (!hostResult.Success)
                {
                    return false;
                }
            }

            try
            {
                // Only resolution failures give false; other exceptions reach the caller. An IP
                // literal resolves without a DNS query.
                Dns.GetHostAddresses(address);
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (SocketException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the finder device to probe queue.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="probeQueue">The probe queue.</param>
        private void AddFinderDeviceToProbeQueue(DeviceInfo device, BlockingCollection<DeviceInfo> probeQueue)
        {
            // Checking and adding under one lock means a discovered device whose address is
            // already monitored is queried only through the known-address queue, never twice.
            lock (addressesLock)
            {
                if (addresses.Contains(device.BaseAddress))
                {
                    return;
                }

                addresses.Add(device.BaseAddress);
                probeQueue.Add(device);
            }
        }

        /// <summary>
        /// Ensures that device information will be reset.
        /// </summary>
        private void EnsureReset()
        {
            // While a probe runs, the reset is postponed by restarting the invoker, so a probe is
            // never reset halfway; Reset itself runs outside the lock.
            lock (probeLock)
            {
                if (IsProbing)
                {
                    delayedProbeInvoker.StartOrReset(null);
                    return;
                }
            }

            Reset();
        }

        /// <summary>
        /// Handles an exception after querying the full device info.
        /// </summary>
        /// <param name="device">The device.</param>
        private void HandleFullDeviceInfoQueryError(DeviceInfo device)
        {
            // Entries built from an address alone carry no Id set here, so they cannot be marked
            // offline in the repository.
            if (!string.IsNullOrEmpty(device.Id))
            {
                UpdateDeviceRepository(device, false);
            }

            // Only the first probe drops unreachable addresses; later probes keep them monitored.
            if (firstProbe)
            {
                RemoveMonitoringAddress(device.BaseAddress);
                RaiseDeviceNotReached(device);
            }
        }

        /// <summary>
        /// Called when ByeEvent is called.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DiscoveryEventArgs"/> instance containing the event data.</param>
        private void OnFinderBye(object sender, DiscoveryEventArgs e)
        {
            // Bye for a device not in the repository raises nothing.
            if (!repository.Contains(e.Device))
            {
                return;
            }

            // The entry is fetched before removal so the event carries the removed device.
            var removedDevice = repository[e.Device.Id];
            repository.Remove(e.Device.Id);
            RaiseDevicesChangedEvent(RepositoryChangeType.Removed, removedDevice);
        }

        /// <summary>
        /// Called when HelloEvent is called.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DiscoveryEventArgs"/> instance containing the event data.</param>
        private void OnFinderHello(object sender, DiscoveryEventArgs e)
        {
            // Queried on the thread pool so the finder's event thread is not blocked by the device
            // query.
            Task.Run(() => QueryFullDeviceInfo(e.Device));
        }

        /// <summary>
        /// Called when [network adress changed].
        /// </summary>
        private void OnNetworkAdressChanged(object sender, EventArgs e)
        {
            delayedProbeInvoker.StartOrReset(null);
        }

        /// <summary>
        /// Executed on probe complete.
        /// </summary>
        /// <param name="obj">Task object parameter. Not used.</param>
        private void ProbeCompleted(Task obj)
        {
            lock (probeLock)
            {
                // firstProbe changes only when the whole probe ends, so every query of the first
                // probe follows first-probe rules.
                firstProbe = false;
                IsProbing = false;
            }

            RaiseDevicesChangedEvent(RepositoryChangeType.ProbeFinished, null);
        }

        /// <summary>
        /// Queries the full device information.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The full information of the device, or <c>null</c> if it could not be queried.</returns>
        private FullDeviceInfo QueryFullDeviceInfo(DeviceInfo device)
        {
            using (var deviceService = new DeviceInfoFacade(device, CredentialProvider))
            {
                try
                {
                    var deviceInfo = deviceService.GetDeviceInfo();
                    if (firstProbe)
                    {
                        // The address the device reports for itself is added without an
                        // availability check; it may differ from the address that was queried.
                        AddMonitoringAddress(deviceInfo.BaseAddress, false);
                    }

                    UpdateDeviceRepository(deviceInfo, true);
                    // Returns the repository entry rather than the raw answer.
                    return repository[deviceInfo.Id];
                }
                catch (SocketException)
                {
                    HandleFullDeviceInfoQueryError(device);
                }
                catch (OnlineServiceFaultException)
                {
                    HandleFullDeviceInfoQueryError(device);
                }
                catch (ObjectDisposedException)
                {
                    // We might end up here, if we dispose the service while we are still waiting for the response
                }
                catch (Exception ex)
                {
                    // Unexpected errors are logged and then treated like an unreachable device.
                    DebugLogger.WriteError(ex);
                    HandleFullDeviceInfoQueryError(device);
                }
            }

            return null;
        }

        /// <summary>
        /// Queries the full device information for all queued devices.
        /// </summary>
        /// <param name="probeQueue">The probe queue.</param>
        private void QueryFullDeviceInfos(BlockingCollection<DeviceInfo> probeQueue)
        {
            // Blocks until an item arrives or the queue is completed; workers sharing a queue each
            // take distinct items.
            foreach (var address in probeQueue.GetConsumingEnumerable())
            {
                QueryFullDeviceInfo(address);
            }
        }

        /// <summary>
        /// Raises the device not reached event.
        /// </summary>
        /// <param name="device">The device.</param>
        private void RaiseDeviceNotReached(DeviceInfo device)
        {
            DeviceNotReached?.Invoke(this, new DevicesEventArgs(device));
        }

        /// <summary>
        /// Raises the devices changed event.
        /// </summary>
        /// <param name="changeType">Type of the change.</param>
        /// <param name="device">The device.</param>
        private void RaiseDevicesChangedEvent(RepositoryChangeType changeType, FullDeviceInfo device)
        {
            // Copied to a local so a listener unsubscribing between the check and the use cannot
            // leave a null.
            var handler = DevicesChangedEvent;

            // ReSharper disable once UseNullPropagation
            if (handler == null)
            {
                return;
            }

            var listeners = handler.GetInvocationList().OfType<EventHandler<DevicesChangedEventArgs>>();
            foreach (var eventHandler in listeners)
            {
                try
                {
                    // Each listener is started asynchronously with its own arguments, so a slow or
                    // failing listener blocks neither the others nor the watcher; the catch only
                    // covers failures to start, and listeners may see events out of order.
                    eventHandler.BeginInvoke(this, new DevicesChangedEventArgs(changeType, device), null, null);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }

        /// <summary>
        /// Sets the device to offline.
        /// </summary>
        /// <param name="device">The device.</param>
        private void SetOffline(FullDeviceInfo device)
        {
            // Devices without an Id or absent from the repository are skipped and raise no event.
            if (!string.IsNullOrEmpty(device.Id) && repository.Contains(device.Id))
            {
                repository.SetOnline(device.Id, false);
                RaiseDevicesChangedEvent(RepositoryChangeType.Updated, repository[device.Id]);
            }
        }

        /// <summary>
        /// Stops probing.
        /// </summary>
        private void StopProbing()
        {
            if (finder != null)
            {
                // Unsubscribed before disposal so no further Hello or Bye reaches this watcher.
                finder.HelloEvent -= OnFinderHello;
                finder.ByeEvent -= OnFinderBye;

                if (!finder.IsDisposed)
                {
                    finder.Dispose();
                }

                finder = null;
            }

            lock (probeLock)
            {
                IsProbing = false;
            }
        }

        /// <summary>
        /// Updates the device repository.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="isOnline">if set to <c>true</c> [is online].</param>
        private void UpdateDeviceRepository([NotNull]FullDeviceInfo deviceInfo, bool isOnline)
        {
            if (deviceInfo == null) throw new ArgumentNullException("deviceInfo");

            try
            {
                var changeType = repository.Update(deviceInfo, isOnline);
                // Unchanged updates raise no event.
                if (changeType != RepositoryChangeType.Unchanged)
                {
                    RaiseDevicesChangedEvent(changeType, repository[deviceInfo.Id]);
                }
            }
            catch (ApplicationException ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Updates the device repository.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="isOnline">if set to <c>true</c> [is online].</param>
        private void UpdateDeviceRepository([NotNull]DeviceInfo deviceInfo, bool isOnline)
        {
            if (deviceInfo == null) throw new ArgumentNullException("deviceInfo");

            try
            {
                // Updated is raised only when SetOnline returns true.
                if (repository.SetOnline(deviceInfo.Id, isOnline))
                {
                    RaiseDevicesChangedEvent(RepositoryChangeType.Updated, repository[deviceInfo.Id]);
                }
            }
            catch (ApplicationException ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// The host name regex
        /// </summary>
        private static readonly Regex HostNameRegex = new Regex(@"
            ^((?![0-9]+$)(?!-)[a-zA-Z0-9-]{1,63}(?<!-)\.)*(?![0-9]+$)(?!-)[a-zA-Z0-9-]{1,63}(?<!-)$ ",
            RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// The ip address regex
        /// </summary>
        private static readonly Regex IpAddrRegex = new Regex(@"
            ^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$",
            RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// The device finder.
        /// </summary>
        private DeviceFinder finder;

        /// <summary>
        /// The addresses
        /// </summary>
        private readonly HashSet<string> addresses;

        /// <summary>
        /// The addresses lock
        /// </summary>
        private readonly object addressesLock;

        /// <summary>
        /// The delayed probe invoker
        /// </summary>
        private readonly DelayInvoker<string> delayedProbeInvoker;

        /// <summary>
        /// The probe lock
        /// </summary>
        private readonly object probeLock;

        /// <summary>
        /// The device repository
        /// </summary>
        private readonly DeviceRepository repository;

        /// <summary>
        /// The disposed flag.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// First probe after creation?
        /// </summary>
        private bool firstProbe;

        #endregion implementation members
    }
}
