/*
 * Turns controller lifecycle events from IDeviceControllerProvider and monitoring changes from the
 * safe monitoring service into one SafeMonitoringStateChanged stream keyed by controller id. A new
 * controller is announced only when its monitoring can be read and is on, a removed controller is
 * always announced as off, and service changes pass through with the matching controller as
 * sender. Dispose detaches all three subscriptions.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;

namespace LanviTix.SafetyPlc
{
    [Export(typeof(ISafeMonitoringProvider))]
    public sealed class SafeMonitoringProvider : ISafeMonitoringProvider, IDisposable
    {
        private readonly IDeviceControllerProvider controllerProvider;
        private readonly ISafeMonitoringAppServiceOptionProxy safeMonService;

        [ImportingConstructor]
        public SafeMonitoringProvider(
            [Import] ISafeMonitoringAppServiceOptionProxy safeMonService,
            [Import] IDeviceControllerProvider controllerProvider)
        {
            this.safeMonService = safeMonService;
            this.controllerProvider = controllerProvider;
            controllerProvider.ControllerAdded += this.ControllerProvider_ControllerAdded;
            controllerProvider.ControllerRemoved += this.ControllerProvider_ControllerRemoved;
            safeMonService.MonitoringChanged += this.SafeMonService_MonitoringChanged;
        }

        /// <inheritdoc/>
        public event EventHandler<SafeMonitoringStateChangedEventArgs> SafeMonitoringStateChanged;

        /// <inheritdoc/>
        public void Dispose()
        {
            this.controllerProvider.ControllerAdded -= this.ControllerProvider_ControllerAdded;
            this.controllerProvider.ControllerRemoved -= this.ControllerProvider_ControllerRemoved;
            this.safeMonService.MonitoringChanged -= this.SafeMonService_MonitoringChanged;
        }

        private void ControllerProvider_ControllerAdded(object sender, ControllerChangedEventArgs e)
        {
            // A state that cannot be read means nothing is reported, rather than reporting off.
            if (!this.TryGetSafeMonitoringState(e.ControllerId, out var isOn))
            {
                return;
            }

            // Off is the implied state for a new controller, so only an on state is raised.
            if (isOn)
            {
                this.SafeMonitoringStateChanged?.Invoke(sender, new SafeMonitoringStateChangedEventArgs(e.ControllerId, isOn));
            }
        }

        private void ControllerProvider_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            // Removal needs no query: the state is reported as false.
            this.SafeMonitoringStateChanged?.Invoke(sender, new SafeMonitoringStateChangedEventArgs(e.ControllerId, false));
        }

        private void SafeMonService_MonitoringChanged(object sender, SafeMonitoringEventArgs e)
        {
            // The sender is looked up in the controller provider and is null when that id is not
            // tracked there.
            this.SafeMonitoringStateChanged?.Invoke(
                this.controllerProvider.GetController(e.ControllerId),
                new SafeMonitoringStateChangedEventArgs(e.ControllerId, e.NewMonitoringState));
        }

        private bool TryGetSafeMonitoringState(string controllerId, out bool safeMonitoring)
        {
            safeMonitoring = false;

            // Any exception from the service becomes a false return with safeMonitoring left
            // false.
            try
            {
                safeMonitoring = this.safeMonService.GetMonitoringState(controllerId);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
