/*
 * Guards the mastering operations behind a safety-option check and then passes them on to an
 * imported core mastering service. Each get, set and reset first calls EvaluateOption for the
 * given controller. If the check fails it throws NotSupportedByOptionException; if it passes it
 * delegates unchanged. The two mastering change events are wired straight to the core service's
 * events, so subscribers receive whatever sender the core service raises with. The proxy also
 * listens to the option provider. On a non-update option change it re-raises that change and
 * resets the controller's mastering data when the controller no longer qualifies.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// This service is decorated to <see cref="IMasteringAppService"/>.
    /// As this is a proxy it delegates the calls to the core service.
    /// Before delegation the option availability is checked and raises an exception if the option is not available.
    /// </summary>
    [Export(typeof(IMasteringAppServiceOptionProxy))]
    public class MasteringAppServiceOptionProxy : IMasteringAppServiceOptionProxy
    {
        private readonly IMasteringAppService coreService;
        private readonly ISafetyOptionProvider optionManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MasteringAppServiceOptionProxy" /> class.
        /// </summary>
        /// <param name="optionManager">The option manager.</param>
        /// <param name="coreService">The core service.</param>
        [ImportingConstructor]
        public MasteringAppServiceOptionProxy(
            [Import(typeof(ISafetyOptionProvider))] ISafetyOptionProvider optionManager
            , [Import(typeof(IMasteringAppService))] IMasteringAppService coreService)
        {
            this.optionManager = optionManager;
            this.coreService = coreService;
            // Subscribing in the constructor links option changes to the reset logic in
            // OnSafetyOptionsChanged as soon as the proxy is composed.
            optionManager.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        /// <inheritdoc />
        public event EventHandler<MasteringChangedEventArg> MasteringTestInputChanged
        {
            // Adding or removing a handler here attaches it to, or detaches it from, the core
            // service's event, and the proxy keeps no list of its own.
            add => coreService.MasteringTestInputChanged += value;
            remove => coreService.MasteringTestInputChanged -= value;
        }

        /// <inheritdoc />
        public event EventHandler<MasteringChangedEventArg> MasteringTypeChanged
        {
            add => coreService.MasteringTypeChanged += value;
            remove => coreService.MasteringTypeChanged -= value;
        }

        /// <inheritdoc/>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        /// <inheritdoc/>
        public MasteringTestInput GetMasteringTestInput(string controllerId)
        {
            // EvaluateOption is true when AllOptions, SafeOperation or SafeRangeMonitoring is
            // installed for the controller. The three queries short-circuit, so the first
            // installed package ends the checks. The same guard comes before each delegated call
            // below.
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "The mastering feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            return coreService.GetMasteringTestInput(controllerId);
        }

        /// <inheritdoc/>
        public MasteringType GetMasteringType(string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "The mastering feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            return coreService.GetMasteringType(controllerId);
        }

        /// <inheritdoc/>
        public void ResetToDefault(string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "The mastering feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.ResetToDefault(controllerId);
        }

        /// <inheritdoc/>
        public void SetMasteringTestInput(MasteringTestInput value, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "The mastering feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.SetMasteringTestInput(value, controllerId);
        }

        /// <inheritdoc/>
        public void SetMasteringType(MasteringType value, string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "The mastering feature is only supported by SafeOperation and SafeRangeMonitored option packages.");
            }

            coreService.SetMasteringType(value, controllerId);
        }

        /// <inheritdoc/>
        public bool EvaluateOption(string controllerId)
            => optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.AllOptions, controllerId)
               || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeOperation, controllerId)
               || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeRangeMonitoring, controllerId);

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Update notifications return early: they are neither re-raised nor allowed to trigger
            // a reset.
            if (e.IsUpdate)
            {
                return;
            }

            // Subscribers are told about the option change before any reset of the mastering data
            // happens.
            SafetyOptionsChanged?.Invoke(sender, e);

            var relevantControllerId = e.ControllerId;
            // For example, once the last qualifying package is removed, EvaluateOption is false
            // and the core service is reset directly. Going through this proxy's own
            // ResetToDefault would throw NotSupportedByOptionException in exactly this case.
            if (!EvaluateOption(relevantControllerId))
            {
                coreService.ResetToDefault(relevantControllerId);
            }
        }
    }
}
