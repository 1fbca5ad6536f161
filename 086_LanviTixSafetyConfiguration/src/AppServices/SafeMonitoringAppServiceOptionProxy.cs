/*
 * Gates writes to the safe monitoring service behind the controller's installed safety option
 * packages. SetMonitoringState and ResetToDefault run only when All, SafeOperation,
 * SafeSingleBrake or SafeRangeMonitored is installed and throw NotSupportedByOptionException
 * otherwise, while GetMonitoringState always passes through. MonitoringChanged handlers are
 * attached directly to the core service. On a non-update option change that leaves none of the
 * four packages, the proxy resets the flag on the core first and forwards the option change
 * afterwards. MonitoringChanged from that reset therefore reaches handlers before
 * SafetyOptionsChanged does.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;
using System;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// Exported only under the proxy contract, so it does not satisfy its own
    /// ISafeMonitoringAppService import.
    /// </summary>
    [Export(typeof(ISafeMonitoringAppServiceOptionProxy))]
    internal class SafeMonitoringAppServiceOptionProxy : ISafeMonitoringAppServiceOptionProxy, ISafeMonitoringAppService
    {
        private readonly ISafeMonitoringAppService coreService;
        private readonly ISafetyOptionProvider optionManager;

        #region Constructor

        [ImportingConstructor]
        public SafeMonitoringAppServiceOptionProxy( [Import]
                                                    ISafeMonitoringAppService coreService,
                                                    [Import]
                                                    ISafetyOptionProvider optionManager)
        {
            this.optionManager = optionManager;
            this.coreService = coreService;

            optionManager.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// No backing delegate here: subscribe and unsubscribe act on the core service, which is
        /// what raises the event.
        /// </summary>
        public event EventHandler<SafeMonitoringEventArgs> MonitoringChanged
        {
            add
            {
                coreService.MonitoringChanged += value;
            }
            remove
            {
                coreService.MonitoringChanged -= value;
            }
        }

        /// <summary>
        /// This event contains all relevant data. ControllerId is used as identifier of the respective controller.
        /// </summary>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Reading the state needs no package.
        /// </summary>
        public bool GetMonitoringState(string controllerId)
        {
            return coreService.GetMonitoringState(controllerId);
        }

        public void SetMonitoringState(string controllerId, bool isMonitored)
        {

            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Safe monitoring is only supported by either SafeOperation or SafeRangeMonitoring or SafeSingleBrake option package.");
            }

            coreService.SetMonitoringState(controllerId, isMonitored);
        }

        public void ResetToDefault(string controllerId)
        {
            if (!EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException("Safe monitoring is only supported by either SafeOperation or SafeRangeMonitoring or SafeSingleBrake option package.");
            }

            coreService.ResetToDefault(controllerId);
        }

        /// <summary>
        /// Accepts one more package than the reference position proxy, so with only SafeSingleBrake
        /// installed the monitoring flag can be set but reference positions cannot.
        /// </summary>
        public bool EvaluateOption(string controllerId)
        {
            return optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.All, controllerId)
                || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeOperation, controllerId)
                || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeSingleBrake, controllerId)
                || optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeRangeMonitored, controllerId);
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Update notifications are dropped without a check or a forward.
        /// </summary>
        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (e.IsUpdate)
            {
                // Not relevant for other services
                return;
            }

            // Uses the core directly because this proxy's ResetToDefault would throw when the gate
            // fails, which is exactly this case. The reset runs before forwarding, so
            // SafetyOptionsChanged subscribers already see the reset flag.
            if (!EvaluateOption(e.ControllerId))
            {
                coreService.ResetToDefault(e.ControllerId);
            }

            // Always forward
            SafetyOptionsChanged?.Invoke(sender, e);
        }

        #endregion
    }
}
