/*
 * Reads, sets and resets one controller's safe monitoring flag, which is the SafeOperationEnabled
 * value inside the common safety data returned by the injected provider. Every method fetches the
 * common data afresh. Each throws ArgumentException naming the controller when either the common
 * data or the flag is absent. Set and reset raise MonitoringChanged with the flag's value read
 * back after the write.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;
using System;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(ISafeMonitoringAppService))]
    public class SafeMonitoringAppService : ISafeMonitoringAppService
    {
        private readonly ISafetyCommonDataProv dataProvider;

        [ImportingConstructor]
        public SafeMonitoringAppService( [Import] ISafetyCommonDataProv dataProvider)
        {
            // Fails at construction, not at first use, when no provider is passed.
            this.dataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
        }

        /// <summary>
        /// Event is raised every time the safe monitoring state changes.
        /// </summary>
        public event EventHandler<SafeMonitoringEventArgs> MonitoringChanged;

        /// <summary>
        /// Only reads the flag and raises no event; both missing-data cases throw instead of
        /// returning a default.
        /// </summary>
        public bool GetMonitoringState(string controllerId)
        {
            var commonSafetyData = dataProvider.GetCommonData(controllerId);
            if (commonSafetyData == null)
            {
                throw new ArgumentException($"No common data available for given controller ID '{controllerId}'.");
            }

            var safeOperationEnabled = commonSafetyData.SafeOperationEnabled;
            if (safeOperationEnabled == null)
            {
                throw new ArgumentException($"No safe monitoring data found in common data for controller ID '{controllerId}'.");
            }

            return safeOperationEnabled.CurrentBoolValue;
        }

        public void ResetToDefault(string controllerId)
        {
            var commonSafetyData = dataProvider.GetCommonData(controllerId);
            if (commonSafetyData == null)
            {
                throw new ArgumentException($"No common data available for given controller ID '{controllerId}'.");
            }

            var safeOperationEnabled = commonSafetyData.SafeOperationEnabled;
            if (safeOperationEnabled == null)
            {
                throw new ArgumentException($"No safe monitoring data found in common data for controller ID '{controllerId}'.");
            }

            // The event reports CurrentBoolValue after ToDefault, so subscribers learn the default
            // state without this code knowing what it is.
            safeOperationEnabled.ToDefault();
            MonitoringChanged?.Invoke(this, new SafeMonitoringEventArgs(controllerId, safeOperationEnabled.CurrentBoolValue));
        }

        public void SetMonitoringState(string controllerId, bool isMonitored)
        {
            var commonSafetyData = dataProvider.GetCommonData(controllerId);
            if (commonSafetyData == null)
            {
                throw new ArgumentException($"No common data available for given controller ID '{controllerId}'.");
            }

            var safeOperationEnabled = commonSafetyData.SafeOperationEnabled;
            if (safeOperationEnabled == null)
            {
                throw new ArgumentException($"No safe monitoring data found in common data for controller ID '{controllerId}'.");
            }

            // No comparison with the old value is made, so the event is raised even when
            // isMonitored equals the current state.
            safeOperationEnabled.CurrentBoolValue = isMonitored;
            MonitoringChanged?.Invoke(this, new SafeMonitoringEventArgs(controllerId, safeOperationEnabled.CurrentBoolValue));
        }
    }
}
