/*
 * Queries a fixed set of devices over the device info service in parallel and gathers either their
 * device details or their project lists. Construction wraps the targets in a synchronized
 * collection, and Init then creates one net.tcp channel per target in the same order, so
 * proxyList[i] always talks to the device at targetList[i]. Each query first starts every request
 * asynchronously, then waits for each one in turn. It collects the successful results and records
 * failures in Errors instead of throwing. Dispose closes the channels that are not faulted and
 * empties both lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.Services;

namespace BelneVel.OnlineServicesFacade {
    public class DeviceInfoGroupFacade : IDisposable {
        /// <summary>
        /// Shared by all instances; it receives the failures that ExceptionHandler does not turn
        /// into a fault exception.
        /// </summary>
        private static readonly DebugLogger OnlineLogger = new DebugLogger("BelneVel.Online", 0, TraceEventType.Information, "DeviceInfoGroupFacade", -1);

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInfoGroupFacade"/> class.
        /// </summary>
        /// <param name="targets">The device list.</param>
        public DeviceInfoGroupFacade(IEnumerable<FullDeviceInfo> targets) {
            // Init must run after targetList is assigned, because it builds one proxy for each
            // entry of this list.
            this.targetList = new SynchronizedDeviceInfoCollection(targets);

            this.Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInfoGroupFacade"/> class.
        /// </summary>
        /// <param name="targets">The device list.</param>
        public DeviceInfoGroupFacade(IEnumerable<DeviceInfo> targets) {
            this.targetList = new SynchronizedDeviceInfoCollection(targets);

            this.Init();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DeviceInfoGroupFacade"/> class.
        /// </summary>
        ~DeviceInfoGroupFacade() {
            // With false, Dispose(bool) releases nothing, since channels are only closed on the
            // managed path.
            this.Dispose(false);
        }

        #region Public Properties

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <value>The errors.</value>
        public SynchronizedCollection<OnlineServiceFaultException> Errors { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gets the device infos.
        /// </summary>
        /// <returns>The device info list.</returns>
        public IList<FullDeviceInfo> GetDeviceInfos() {
            // Cleared first, so after the call Errors holds only the faults of this call and not
            // those of an earlier GetDeviceInfos or GetProjects.
            this.Errors.Clear();

            // Synchronized on this instance, the same root used for proxyList and Errors; callers
            // receive an array copy, not this collection.
            var result = new SynchronizedCollection<FullDeviceInfo>(this);
            var tasks = new IAsyncResult[this.proxyList.Count];

            // Every request is started before any is awaited, so the devices answer concurrently
            // and the wait is about that of the slowest device rather than the sum. The proxy is
            // passed as the async state so that the second loop can call End on the same channel.
            for (var i = 0; i < this.proxyList.Count; i++) {
                var deviceInfo = this.targetList[i];

                try {
                    var proxy = this.proxyList[i];
                    tasks[i] = proxy.BeginGetDeviceInfo(null, proxy);
                } catch (Exception ex) {
                    // A Begin call that throws leaves tasks[i] null, and the second loop skips
                    // that slot. ExceptionHandler.Handle either maps the exception to a fault for
                    // this device or returns null, in which case the exception is only logged.
                    var error = ExceptionHandler.Handle(ex, deviceInfo);
                    if (error != null) {
                        this.Errors.Add(error);
                    } else {
                        OnlineLogger.WriteException(ex);
                    }
                }
            }

            for (var i = 0; i < tasks.Length; i++) {
                var task = tasks[i];
                if (task == null) {
                    continue;
                }

                var deviceInfo = this.targetList[i];

                try {
                    // Blocks until this device answers or its channel fails, for example when the
                    // 5-second send timeout set in Init runs out.
                    var response = ((IAsyncDeviceInfoService)task.AsyncState).EndGetDeviceInfo(task);
                    // A response without DeviceInfo is dropped without adding an error. The
                    // address is overwritten with the one used to reach the device, so each result
                    // carries its target's address whatever the device reported.
                    if (response.DeviceInfo != null) {
                        response.DeviceInfo.BaseAddress = deviceInfo.BaseAddress;
                        result.Add(response.DeviceInfo);
                    }
                } catch (Exception ex) {
                    var error = ExceptionHandler.Handle(ex, deviceInfo);

                    if (error != null) {
                        this.Errors.Add(error);
                    } else {
                        OnlineLogger.WriteException(ex);
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets the projects.
        /// </summary>
        /// <returns>The device projects.</returns>
        public IList<DeviceProjects> GetProjects() {
            this.Errors.Clear();

            var result = new SynchronizedCollection<DeviceProjects>(this);
            var tasks = new IAsyncResult[this.proxyList.Count];

            for (var i = 0; i < this.proxyList.Count; i++) {
                var deviceInfo = this.targetList[i];

                try {
                    var proxy = this.proxyList[i];
                    // Legacy devices are asked for package states instead of projects. The second
                    // loop repeats the same check on the same deviceInfo, so each Begin call is
                    // always paired with its matching End call.
                    tasks[i] = DeviceInfoFacade.IsLegacyVersion(deviceInfo) ? proxy.BeginGetPackageStates(null, proxy) : proxy.BeginGetProjects(null, proxy);
                } catch (Exception ex) {
                    var error = ExceptionHandler.Handle(ex, deviceInfo);
                    if (error != null) {
                        this.Errors.Add(error);
                    } else {
                        OnlineLogger.WriteException(ex);
                    }
                }
            }

            for (var i = 0; i < tasks.Length; i++) {
                var task = tasks[i];
                if (task == null) {
                    continue;
                }

                var deviceInfo = this.targetList[i];

                try {
                    var proxy = (IAsyncDeviceInfoService)task.AsyncState;
                    // Both response kinds are turned into the same DeviceProjects shape, so
                    // callers do not need to know which devices are legacy.
                    var deviceProject = DeviceInfoFacade.IsLegacyVersion(deviceInfo)
                        ? new DeviceProjects(proxy.EndGetPackageStates(task), deviceInfo)
                        : new DeviceProjects(proxy.EndGetProjects(task), deviceInfo);
                    result.Add(deviceProject);
                } catch (Exception ex) {
                    var error = ExceptionHandler.Handle(ex, deviceInfo);

                    if (error != null) {
                        this.Errors.Add(error);
                    } else {
                        OnlineLogger.WriteException(ex);
                    }
                }
            }

            return result.ToArray();
        }

        #endregion Public Methods

        #region Implement IDisposable

        /// <summary>
        /// Index-aligned with proxyList: entry i of one belongs to entry i of the other, and both
        /// queries rely on this.
        /// </summary>
        private readonly SynchronizedDeviceInfoCollection targetList;
        private bool disposed;
        private SynchronizedCollection<IAsyncDeviceInfoService> proxyList;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing) {
            if (this.disposed) {
                return;
            }

            if (disposing) {
                if (this.proxyList != null) {
                    try {
                        // Only channels that implement IClientChannel and are not faulted are
                        // closed. BeginClose is started without a callback and is not awaited, so
                        // Dispose returns before the close finishes. A close that throws is traced
                        // and the loop goes on with the next channel.
                        foreach (var proxy in this.proxyList.OfType<IClientChannel>().Where(c => c.State != CommunicationState.Faulted)) {
                            try {
                                proxy.BeginClose(null, null);
                            } catch (Exception ex) {
                                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "*** Error in DeviceInfoGroupFacade.Dispose! {0}", ex));
                            }
                        }

                        this.proxyList.Clear();
                        this.targetList.Clear();
                    } finally {
                        // Set in finally, so the instance counts as disposed even when clearing
                        // the lists throws.
                        this.disposed = true;
                    }
                }
            }
        }

        private void Init() {
            this.proxyList = new SynchronizedCollection<IAsyncDeviceInfoService>(this);
            this.Errors = new SynchronizedCollection<OnlineServiceFaultException>(this);

            // Each target gets its own channel, with a 5-second open timeout and a 5-second send
            // timeout.
            foreach (var proxy in this.targetList.Select(deviceInfo => GetProxy(deviceInfo.BaseAddress, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5)))) {
                this.proxyList.Add(proxy);
            }
        }

        private static IAsyncDeviceInfoService GetProxy(string address, TimeSpan openTimeOut, TimeSpan sendTimeOut) {
            var configuration = ProxyFactoryHelper.GetClientConfiguration("DeviceInfo");
            var endpointAddress = ProxyFactoryHelper.CreateEndpoint("net.tcp", address, configuration.Port, configuration.EndpointName);

            // Uses no transport security and enables reliable sessions (the second constructor
            // argument); the client configuration named DeviceInfo supplies only the port and the
            // endpoint name.
            var binding = new NetTcpBinding(SecurityMode.None, true) { OpenTimeout = openTimeOut, SendTimeout = sendTimeOut };

            return ChannelFactory<IAsyncDeviceInfoService>.CreateChannel(binding, endpointAddress);
        }

        #endregion Implement IDisposable
    }
}
