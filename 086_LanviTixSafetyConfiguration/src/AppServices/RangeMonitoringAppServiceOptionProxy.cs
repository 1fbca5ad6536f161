/*
 * Guards range-monitoring edits behind an option check and then delegates to the core
 * range-monitoring service. Reads pass through unchecked. Resets and setters throw
 * NotSupportedByOptionException unless EvaluateOption finds AllOptions or SafeOperation installed
 * for the controller. The three range events are attached directly to the core service's events.
 * The proxy also listens to the option provider: on a non-update option change it re-raises the
 * change, and it clears all axis-specific spaces of a controller that no longer qualifies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// This service is decorated to <see cref="IRangeMonitoringAppService"/>. As this is a proxy it delegates the calls
    /// to the core service. But before delegation the option availability is checked and raises an exception
    /// if the option is not available.
    /// </summary>
    [Export(typeof(IRangeMonitoringAppServiceOptionProxy))]
    public class RangeMonitoringAppServiceOptionProxy : IRangeMonitoringAppServiceOptionProxy
    {
        private readonly IRangeMonitoringAppService coreService;
        private readonly ISafetyOptionProvider safetyOptionProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeMonitoringAppServiceOptionProxy"/> class.
        /// </summary>
        /// <param name="coreService">Core service</param>
        /// <param name="safetyOptionProvider">Safety option provider</param>
        [ImportingConstructor]
        public RangeMonitoringAppServiceOptionProxy(
            [Import(typeof(IRangeMonitoringAppService))] IRangeMonitoringAppService coreService
            , [Import(typeof(ISafetyOptionProvider))] ISafetyOptionProvider safetyOptionProvider)
        {
            this.coreService = coreService;
            this.safetyOptionProvider = safetyOptionProvider;
            // Subscribing in the constructor ensures that option removals reset range data from
            // the moment the proxy is composed.
            safetyOptionProvider.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        /// <inheritdoc/>
        public event EventHandler<SpaceRangeEventArgs> AxisRangeLowerLimitChanged
        {
            // Handlers are stored on the core service's event, so they receive the senders the
            // core service raises with, including the null sender used for resets.
            add => coreService.AxisRangeLowerLimitChanged += value;
            remove => coreService.AxisRangeLowerLimitChanged -= value;
        }

        /// <inheritdoc/>
        public event EventHandler<SpaceRangeEventArgs> AxisRangeMonitoringChanged
        {
            add => coreService.AxisRangeMonitoringChanged += value;
            remove => coreService.AxisRangeMonitoringChanged -= value;
        }

        /// <inheritdoc/>
        public event EventHandler<SpaceRangeEventArgs> AxisRangeUpperLimitChanged
        {
            add => coreService.AxisRangeUpperLimitChanged += value;
            remove => coreService.AxisRangeUpperLimitChanged -= value;
        }

        /// <inheritdoc/>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        /// <inheritdoc/>
        public IEnumerable<IAxisRangeDto> GetAllMonitoredAxisRangeDtos(uint spaceNumber, string controllerId)
        {
            // Reads are not guarded, so range data stays readable for a controller without a
            // qualifying package.
            return coreService.GetAllMonitoredAxisRangeDtos(spaceNumber, controllerId);
        }

        /// <inheritdoc/>
        public IAxisRangeDto GetAxisRangeDto(uint axisId, uint spaceNumber, string controllerId)
        {
            return coreService.GetAxisRangeDto(axisId, spaceNumber, controllerId);
        }

        /// <inheritdoc/>
        public bool GetIsAxisMonitored(uint axisId, uint spaceNumber, string controllerId)
        {
            return coreService.GetIsAxisMonitored(axisId, spaceNumber, controllerId);
        }

        /// <inheritdoc/>
        public void ResetAllAxisSpecificSpaces(string controllerId)
        {
            // Only AllOptions and SafeOperation qualify here. SafeRangeMonitoring alone, which the
            // mastering proxy accepts, does not pass this check. The queries short-circuit once a
            // package is found.
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Range monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            coreService.ResetAllAxisSpecificSpaces(controllerId);
        }

        /// <inheritdoc/>
        public void ResetAxisSpecificSpace(uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Range monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            coreService.ResetAxisSpecificSpace(spaceNumber, controllerId);
        }

        /// <inheritdoc />
        public void SetAxisRangeLowerLimit(double lowerLimit, uint axisId, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Range monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            coreService.SetAxisRangeLowerLimit(lowerLimit, axisId, spaceNumber, controllerId);
        }

        /// <inheritdoc/>
        public void SetAxisRangeMonitored(bool activation, uint axisId, uint spaceNumber, string controllerId)
        {
            // The guard also applies when activation is false, so an axis cannot be unmarked
            // through this proxy without a qualifying package.
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Range monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            coreService.SetAxisRangeMonitored(activation, axisId, spaceNumber, controllerId);
        }

        /// <inheritdoc />
        public void SetAxisRangeUpperLimit(double upperLimit, uint axisId, uint spaceNumber, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "Range monitoring is only supported by SafeOperation and SafeRangeMonitoring option packages");
            }

            coreService.SetAxisRangeUpperLimit(upperLimit, axisId, spaceNumber, controllerId);
        }

        /// <inheritdoc/>
        public bool EvaluateOption(string controllerId)
            => safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.AllOptions, controllerId) ||
               safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeOperation, controllerId);

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Update notifications are ignored: they are neither re-raised nor used to reset range
            // data.
            if (e.IsUpdate)
            {
                return;
            }

            // Subscribers are notified before the reset, so the range events raised by the reset
            // arrive after the option change event.
            SafetyOptionsChanged?.Invoke(sender, e);

            var relevantControllerId = e.ControllerId;
            // When the controller no longer qualifies, the core service is called directly,
            // because this proxy's own ResetAllAxisSpecificSpaces would throw
            // NotSupportedByOptionException. The reset raises three range events per space of that
            // controller.
            if (!EvaluateOption(relevantControllerId))
            {
                coreService.ResetAllAxisSpecificSpaces(relevantControllerId);
            }
        }
    }
}
