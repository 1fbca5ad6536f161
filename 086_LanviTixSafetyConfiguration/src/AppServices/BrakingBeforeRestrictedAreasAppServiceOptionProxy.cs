/*
 * Wraps the core BBRA service and lets a call through only when the controller has the
 * SafeOperation or the SafeRangeMonitoring option package installed. Otherwise it throws
 * NotSupportedByOptionException before the core service is touched. Activation events are not
 * raised again here: subscriptions are handed straight to the core service, so handlers see the
 * core's null sender. The proxy also listens for option changes. On a change that is not an
 * update, it forwards the event to its own subscribers and then switches BBRA off for the
 * controller if neither package remains.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IBrakingBeforeRestrictedAreasAppServiceOptionProxy))]
    public class BrakingBeforeRestrictedAreasAppServiceOptionProxy : IBrakingBeforeRestrictedAreasAppServiceOptionProxy
    {
        private readonly IBrakingBeforeRestrictedAreasAppService coreService;
        private readonly ISafetyOptionProvider safetyOptionProvider;

        [ImportingConstructor]
        public BrakingBeforeRestrictedAreasAppServiceOptionProxy([Import] ISafetyOptionProvider safetyOptionProvider, [Import] IBrakingBeforeRestrictedAreasAppService coreService)
        {
            this.safetyOptionProvider = safetyOptionProvider;
            this.coreService = coreService;
            // Subscribed at construction, so option changes are watched from the moment MEF
            // creates the proxy.
            this.safetyOptionProvider.SafetyOptionsChanged += this.OnSafetyOptionsChanged;
        }

        /// <summary>
        /// Adding or removing a handler here edits the core service's invocation list directly.
        /// </summary>
        public event EventHandler<BrakeBeforeRestrictedAreasEventArgs> ActivationChanged
        {
            add => coreService.ActivationChanged += value;
            remove => coreService.ActivationChanged -= value;
        }

        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        public void ActivateBrakingBeforeRestrictedAreas(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("BBRA is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            this.coreService.ActivateBrakingBeforeRestrictedAreas(controllerId);
        }

        public void DeactivateBrakingBeforeRestrictedAreas(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("BBRA is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            this.coreService.DeactivateBrakingBeforeRestrictedAreas(controllerId);
        }

        public bool GetActivationState(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("BBRA is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            return this.coreService.GetActivationState(controllerId);
        }

        public IBrakingBeforeRestrictedAreasAxisDto GetAxisDto(uint axisId, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("BBRA is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            return this.coreService.GetAxisDto(axisId, controllerId);
        }

        public string GetRobotName(uint axisId, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("BBRA is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            return this.coreService.GetRobotName(axisId, controllerId);
        }

        public IEnumerable<IBrakingBeforeRestrictedAreasAxisDto> GetUsedMasterAxisDtos(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("BBRA is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            // The option check happens at call time; the returned sequence is deferred, so
            // enumerating it later is not checked again.
            return this.coreService.GetUsedMasterAxisDtos(controllerId);
        }

        /// <summary>
        /// True if either package is installed; the SafeOperation query runs first, and the second
        /// query is skipped when it succeeds.
        /// </summary>
        public bool EvaluateOption(string controllerId)
        {
            return safetyOptionProvider.IsSafetyOptionPackageInstalled(Contracts.Enums.SafetyOptionType.SafeOperation, controllerId) ||
                safetyOptionProvider.IsSafetyOptionPackageInstalled(Contracts.Enums.SafetyOptionType.SafeRangeMonitoring, controllerId);
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Changes flagged as updates are ignored entirely: they are neither forwarded nor able
            // to deactivate BBRA.
            if (e.IsUpdate)
            {
                return;
            }

            // Subscribers are told before BBRA is deactivated, so they see the option change while
            // the old activation state is still in place.
            this.SafetyOptionsChanged?.Invoke(sender, e);

            var controllerId = e.ControllerId;

            if (!this.EvaluateOption(controllerId))
            {
                // Calls the core service directly, bypassing this proxy's option check, which
                // would throw at this point. It still raises ActivationChanged, and it throws
                // ArgumentException if the controller has no BBRA data.
                this.coreService.DeactivateBrakingBeforeRestrictedAreas(controllerId);
            }
        }
    }
}
