/*
 * Wraps the core axis monitoring service and throws NotSupportedByOptionException, before
 * delegating, for calls that the controller's installed safety option package does not cover.
 * SafeOperation unlocks every gated call. SafeSingleBrake unlocks stop-group monitoring and the
 * filtered master-axis query, and SafeVelocityMonitoring unlocks reduced velocity and its
 * monitoring switch. The reduced-velocity reset is allowed under any of the three. Reads, brake
 * time, T1 velocity and tolerance pass straight through, and change events are forwarded to the
 * core service's events. Option changes from the option provider are re-raised and used to reset
 * settings that the new package no longer covers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IAxisMonitoringAppServiceOptionProxy))]
    public class AxisMonitoringAppServiceOptionProxy : IAxisMonitoringAppServiceOptionProxy, IAxisMonitoringAppService
    {
        /// <summary>
        /// The wrapped service that does the actual work and raises the axis change events.
        /// </summary>
        private readonly IAxisMonitoringAppService coreService;
        private readonly ISafetyOptionProvider optionManager;

        [ImportingConstructor]
        public AxisMonitoringAppServiceOptionProxy([Import(typeof(ISafetyOptionProvider))] ISafetyOptionProvider optionManager, [Import(typeof(IAxisMonitoringAppService))] IAxisMonitoringAppService coreService)
        {
            this.optionManager = optionManager;
            this.coreService = coreService;
            // This subscription lives as long as the proxy, and the handler reacts to every option
            // change that is not an update.
            optionManager.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        public event EventHandler<AxisParameterChangedEventArgs> BrakeTimeChanged
        {
            // Handlers are attached to the core service's event. They therefore fire for changes
            // made through either the proxy or the core service, with the DTO as sender.
            add { coreService.BrakeTimeChanged += value; }
            remove { coreService.BrakeTimeChanged -= value; }
        }

        public event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityChanged
        {
            add { coreService.ReducedVelocityChanged += value; }
            remove { coreService.ReducedVelocityChanged -= value; }
        }

        public event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityMonitoringChanged
        {
            add { coreService.ReducedVelocityMonitoringChanged += value; }
            remove { coreService.ReducedVelocityMonitoringChanged -= value; }
        }

        public event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityT1Changed
        {
            add { coreService.ReducedVelocityT1Changed += value; }
            remove { coreService.ReducedVelocityT1Changed -= value; }
        }

        /// <summary>
        /// This is the only event the proxy raises itself, and it is fed from the option provider
        /// in OnSafetyOptionsChanged.
        /// </summary>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        public event EventHandler<AxisParameterChangedEventArgs> StoppingGroupMonitoringChanged
        {
            add { coreService.StoppingGroupMonitoringChanged += value; }
            remove { coreService.StoppingGroupMonitoringChanged -= value; }
        }

        public event EventHandler<AxisParameterChangedEventArgs> ToleranceChanged
        {
            add { coreService.ToleranceChanged += value; }
            remove { coreService.ToleranceChanged -= value; }
        }

        public bool IsSopInstalled(string controllerId)
        {
            // With no installed package, comparing the lifted null value to an enum member yields
            // false, so every Is...Installed check returns false.
            return GetInstalledOption(controllerId)?.SafetyOptionType == SafetyOptionType.SafeOperation;
        }
        
        public bool IsSsbOrSopInstalled(string controllerId)
        {
            SafetyOptionType? safetyOptionType = GetInstalledOption(controllerId)?.SafetyOptionType;
            return safetyOptionType == SafetyOptionType.SafeOperation || safetyOptionType == SafetyOptionType.SafeSingleBrake;
        }

        public bool IsSvmOrSopInstalled(string controllerId)
        {
            SafetyOptionType? safetyOptionType = GetInstalledOption(controllerId)?.SafetyOptionType;
            return safetyOptionType == SafetyOptionType.SafeOperation || safetyOptionType == SafetyOptionType.SafeVelocityMonitoring;
        }

        public void ResetToDefaultReducedVelocitySettings(string controllerId)
        {
            // The reset is allowed when either check passes, so SafeOperation, SafeSingleBrake or
            // SafeVelocityMonitoring each permit it.
            if (!IsSsbOrSopInstalled(controllerId) && !IsSvmOrSopInstalled(controllerId))
                throw new NotSupportedByOptionException("This AxisMonitoring feature is only supported by SafeOperation, SaveVelocityMonitoring or SafeSingleBrake option package");

            coreService.ResetToDefaultReducedVelocitySettings(controllerId);
        }

        public void DeactivateSafetyStopMonitoring(string controllerId)
        {
            if (!IsSsbOrSopInstalled(controllerId))
                throw new NotSupportedByOptionException("This AxisMonitoring feature is only supported by SafeOperation or SafeSingleBrake option package");

            coreService.DeactivateSafetyStopMonitoring(controllerId);
        }

        public IAxisMonitoringAxisDto GetAxisDto(uint axisId, string controllerId)
        {
            return coreService.GetAxisDto(axisId, controllerId);
        }

        public IEnumerable<IAxisMonitoringAxisDto> GetAxisDtos(string controllerId)
        {
            return coreService.GetAxisDtos(controllerId);
        }

        public string GetRobotName(uint axisId, string controllerId)
        {
            return coreService.GetRobotName(axisId, controllerId);
        }

        public IEnumerable<IAxisMonitoringAxisDto> GetUsedMasterAxisDtos(string controllerId)
        {
            return coreService.GetUsedMasterAxisDtos(controllerId);
        }

        public IEnumerable<IAxisMonitoringAxisDto> GetUsedMasterAxisDtos(string controllerId, IAxisMonitoringAxisFilter monitoringAxisFilterCondition)
        {
            // Only the filtered overload is gated. The unfiltered one above passes through for any
            // package, or for none.
            if (!IsSsbOrSopInstalled(controllerId))
                throw new NotSupportedByOptionException("This AxisMonitoring feature is only supported by SafeOperation or SafeSingleBrake option package");

            return coreService.GetUsedMasterAxisDtos(controllerId, monitoringAxisFilterCondition);
        }

        public void SetBrakeTime(double brakeTime, uint axisId, string controllerId)
        {
            // Not gated: brake time, reduced T1 velocity and tolerance can be set under any
            // package or none.
            coreService.SetBrakeTime(brakeTime, axisId, controllerId);
        }

        public void SetReducedVelocity(double velocity, uint axisId, string controllerId)
        {
            if (!IsSvmOrSopInstalled(controllerId))
                throw new NotSupportedByOptionException("This AxisMonitoring feature is only supported by SafeOperation or SafeVelocityMonitoring option package");

            coreService.SetReducedVelocity(velocity, axisId, controllerId);
        }

        public void SetReducedVelocityMonitoring(bool active, uint axisId, string controllerId)
        {
            if (!IsSvmOrSopInstalled(controllerId))
                throw new NotSupportedByOptionException("This AxisMonitoring feature is only supported by SafeOperation or SafeVelocityMonitoring option package");

            coreService.SetReducedVelocityMonitoring(active, axisId, controllerId);
        }

        public void SetReducedVelocityT1(double velocity, uint axisId, string controllerId)
        {
            coreService.SetReducedVelocityT1(velocity, axisId, controllerId);
        }

        public void SetSafetyStopGroupMonitoring(bool active, uint groupNumber, uint axisId, string controllerId)
        {
            if (!IsSsbOrSopInstalled(controllerId))
                throw new NotSupportedByOptionException("This AxisMonitoring feature is only supported by SafeOperation or SafeSingleBrake option package");

            coreService.SetSafetyStopGroupMonitoring(active, groupNumber, axisId, controllerId);
        }

        public void SetTolerance(double tolerance, uint axisId, string controllerId)
        {
            coreService.SetTolerance(tolerance, axisId, controllerId);
        }

        /// <summary>
        /// The package is queried fresh on every check, so gating always follows the package
        /// installed at the moment of the call.
        /// </summary>
        private ISafetyOptionPackage GetInstalledOption(string controllerId)
        {
            return optionManager.GetInstalledSafetyOptionPackage(controllerId);
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Returns before re-raising, so SafetyOptionsChanged subscribers never see update
            // notifications and no reset runs for them.
            if( e.IsUpdate )
                return;

            SafetyOptionsChanged?.Invoke(sender, e);

            // The core service is called directly because the proxy's own gated methods would
            // throw in exactly the situations handled here. For example, switching from
            // SafeOperation to SafeSingleBrake fails the velocity check, so reduced-velocity
            // settings return to defaults while stop-group monitoring stays as set. With no
            // package at all, both resets run.
            var controllerId = e.ControllerId;
            // check if we need to handle new Core Service functionality depending on a change in the option
            if( !IsSvmOrSopInstalled(controllerId) )
                coreService.ResetToDefaultReducedVelocitySettings(controllerId);

            if( !IsSsbOrSopInstalled(controllerId) )
                coreService.DeactivateSafetyStopMonitoring(controllerId);
        }
    }
}
