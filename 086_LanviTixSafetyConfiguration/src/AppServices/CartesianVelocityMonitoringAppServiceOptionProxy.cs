/*
 * Puts the core Cartesian velocity service behind the SafeOperation or SafeVelocityMonitoring
 * option packages: the three velocity setters and ResetToDefault throw
 * NotSupportedByOptionException when neither package is installed for the controller. Reading the
 * DTO and switching Cartesian monitoring pass through with no option check. The four velocity
 * events are forwarded by subscription, so handlers attach to the core service itself. When
 * options change outside an update and no qualifying package is left, the proxy resets the
 * controller's velocities to default before telling its own subscribers about the change.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(ICartesianVelocityMonitoringAppServiceOptionProxy))]
    public class CartesianVelocityMonitoringAppServiceOptionProxy : ICartesianVelocityMonitoringAppServiceOptionProxy
    {
        private readonly ICartesianVelocityMonitoringAppService coreService;
        private readonly ISafetyOptionProvider optionManager;

        [ImportingConstructor]
        public CartesianVelocityMonitoringAppServiceOptionProxy([Import(typeof(ISafetyOptionProvider))] ISafetyOptionProvider optionManager,
                                                                [Import(typeof(ICartesianVelocityMonitoringAppService))] ICartesianVelocityMonitoringAppService coreService)
        {
            this.optionManager = optionManager;
            this.coreService = coreService;
            // Subscribed at construction, so the removal of an option is acted on for the proxy's
            // whole lifetime.
            this.optionManager.SafetyOptionsChanged += this.OnSafetyOptionsChanged;
        }

        /// <summary>
        /// Handlers added here live on the core service's event, so they also fire when the core is
        /// called directly, as OnSafetyOptionsChanged does.
        /// </summary>
        public event EventHandler<CartesianVelocityEventArgs> CartesianMaxVelocityChanged
        {
            add => coreService.CartesianMaxVelocityChanged += value;
            remove => coreService.CartesianMaxVelocityChanged -= value;
        }

        public event EventHandler<CartesianVelocityEventArgs> CartesianMonitoringChanged
        {
            add => coreService.CartesianMonitoringChanged += value;
            remove => coreService.CartesianMonitoringChanged -= value;
        }

        public event EventHandler<CartesianVelocityEventArgs> CartesianReducedVelocityChanged
        {
            add => coreService.CartesianReducedVelocityChanged += value;
            remove => coreService.CartesianReducedVelocityChanged -= value;
        }

        public event EventHandler<CartesianVelocityEventArgs> CartesianReducedVelocityT1Changed
        {
            add => coreService.CartesianReducedVelocityT1Changed += value;
            remove => coreService.CartesianReducedVelocityT1Changed -= value;
        }

        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        public ICartesianVelocityDto GetCartesianVelocityDto(string controllerId)
        {
            // Passes through without an option check, so reading works on any controller that has
            // velocity data.
            return this.coreService.GetCartesianVelocityDto(controllerId);
        }

        public void ResetToDefault(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("VelocityMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.ResetToDefault(controllerId);
        }

        public void SetCartesianMaxVelocity(double velocity, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("VelocityMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.SetCartesianMaxVelocity(velocity, controllerId);
        }

        public void SetCartesianMonitoring(bool monitoringEnabled, string controllerId)
        {
            // Also not gated: monitoring can be switched whatever packages are installed.
            this.coreService.SetCartesianMonitoring(monitoringEnabled, controllerId);
        }

        public void SetCartesianReducedVelocity(double velocity, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("VelocityMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.SetCartesianReducedVelocity(velocity, controllerId);
        }

        public void SetCartesianReducedVelocityT1(double velocity, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("VelocityMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.SetCartesianReducedVelocityT1(velocity, controllerId);
        }

        /// <summary>
        /// True when either package is installed; the second query is skipped when SafeOperation is
        /// found.
        /// </summary>
        public bool EvaluateOption(string controllerId)
        {
            return this.optionManager.IsSafetyOptionPackageInstalled(Contracts.Enums.SafetyOptionType.SafeOperation, controllerId) ||
                this.optionManager.IsSafetyOptionPackageInstalled(Contracts.Enums.SafetyOptionType.SafeVelocityMonitoring, controllerId);
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Update notifications are dropped before any reset or forwarding happens.
            if (e.IsUpdate)
            {
                return;
            }

            if (!this.EvaluateOption(e.ControllerId))
            {
                // Goes to the core service directly, because this proxy's ResetToDefault would
                // throw once no package qualifies. Subscribers to the velocity events see the
                // three reset events before SafetyOptionsChanged is raised.
                this.coreService.ResetToDefault(e.ControllerId);
            }

            this.SafetyOptionsChanged?.Invoke(sender, e);
        }
    }
}
