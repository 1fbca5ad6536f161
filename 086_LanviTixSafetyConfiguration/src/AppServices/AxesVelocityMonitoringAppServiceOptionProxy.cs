/*
 * Wraps the core axis velocity service with an option-package gate. Writes and resets throw
 * NotSupportedByOptionException unless the controller has SafeOperation, SafeRangeMonitoring or
 * SafeOperationSlim installed, while reads pass straight through. Velocity change events are
 * forwarded to the core service's events, so subscribers attach there directly. On each non-update
 * option change it resets the controller's velocities to default if the controller no longer
 * qualifies, then re-raises the change to its own subscribers.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.DTOs;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IAxesVelocityMonitoringAppServiceOptionProxy))]
    public class AxesVelocityMonitoringAppServiceOptionProxy : IAxesVelocityMonitoringAppServiceOptionProxy
    {
        private readonly IAxesVelocityMonitoringAppService coreService;
        private readonly ISafetyOptionProvider optionManager;

        [ImportingConstructor]
        public AxesVelocityMonitoringAppServiceOptionProxy(
            [Import(typeof(ISafetyOptionProvider))]ISafetyOptionProvider optionManager,
            [Import(typeof(IAxesVelocityMonitoringAppService))]IAxesVelocityMonitoringAppService coreService)
        {
            this.optionManager = optionManager;
            this.coreService = coreService;

            // Subscribing in the constructor makes the reset-on-option-loss logic active for every
            // controller from construction on.
            optionManager.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        public event EventHandler<AxisVelocityEventArgs> LinearAxesMaxVelocityChanged
        {
            // Handlers are registered on the core service itself, so the sender they receive is
            // the DTO that the core passes.
            add => coreService.LinearAxesMaxVelocityChanged += value;
            remove => coreService.LinearAxesMaxVelocityChanged -= value;
        }

        public event EventHandler<AxisVelocityEventArgs> RotationalAxesMaxVelocityChanged
        {
            add => coreService.RotationalAxesMaxVelocityChanged += value;
            remove => coreService.RotationalAxesMaxVelocityChanged -= value;
        }

        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        /// <summary>
        /// Reads are not gated by any option check.
        /// </summary>
        public IAxesVelocityDto GetAxesVelocityDto(string controllerId) => coreService.GetAxesVelocityDto(controllerId);

        public void ResetToDefault(string controllerId)
        {
            // The check runs before delegation, so the core model is never changed while no
            // qualifying package is installed.
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("VelocityMonitoring is only supported by either SafeOperation or SafeRangeMonitoring option package");
            }
            coreService.ResetToDefault(controllerId);
        }
        public void SetLinearAxesMaxVelocity(double velocity, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("VelocityMonitoring is only supported by either SafeOperation or SafeRangeMonitoring option package");
            }
            coreService.SetLinearAxesMaxVelocity(velocity, controllerId);
        }

        public void SetRotationalAxesMaxVelocity(double velocity, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("VelocityMonitoring is only supported by either SafeOperation or SafeRangeMonitoring option package");
            }
            coreService.SetRotationalAxesMaxVelocity(velocity, controllerId);
        }

        public bool EvaluateOption(string controllerId)
        {
            // The OR short-circuits at the first installed package, and the result is false only
            // if all three queries return false.
            return optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeOperation, controllerId)
                || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeRangeMonitoring, controllerId)
                || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeOperationSlim, controllerId);
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Update events skip both the reset and the re-raise, so this proxy's subscribers
            // never see them.
            if (e.IsUpdate)
            {
                return;
            }

            if (!EvaluateOption(e.ControllerId))
            {
                // This call goes straight to the core because the gated ResetToDefault would throw
                // here, given that the option was just found missing.
                coreService.ResetToDefault(e.ControllerId);
            }

            // The event is re-raised after the reset, so subscribers that read velocities already
            // see defaults; sender and args pass through unchanged.
            SafetyOptionsChanged?.Invoke(sender, e);
        }
    }
}
