/*
 * Shows which of six safety-stop axis groups monitor one axis, and lets the user toggle each
 * group. The constructor reads the axis DTO and maps group numbers 1 to 6 onto six flags. Each
 * flag setter forwards a change to SetSafetyStopGroupMonitoring along with its group number.
 * StoppingGroupMonitoringChanged refreshes all six flags from a DTO sender for the matching axis
 * and controller. Dispose releases the coupling-group lock and the event subscription.
 */
using System;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.AxisMonitoring
{
    public sealed class SafetyStopAxisViewModel
        : PropertyChangedBase
        , IDisposable
    {
        private readonly IAxisMonitoringAppService appService;
        private readonly uint                      axisId;
        private readonly string                    controllerId;
        /// <summary>
        /// One flag per group number 1 to 6; group numbers outside that range in the DTO have no
        /// flag and are ignored.
        /// </summary>
        private bool isSafetyStopAxisGroup1Monitored;
        private bool isSafetyStopAxisGroup2Monitored;
        private bool isSafetyStopAxisGroup3Monitored;
        private bool isSafetyStopAxisGroup4Monitored;
        private bool isSafetyStopAxisGroup5Monitored;
        private bool isSafetyStopAxisGroup6Monitored;

        public SafetyStopAxisViewModel(uint axisId, IAxisMonitoringAppService appService, string controllerId)
        {
            this.axisId       = axisId;
            this.appService   = appService;
            this.controllerId = controllerId;

            var axisMonitoringAxisDto = appService.GetAxisDto(axisId, controllerId);

            AxisName          = axisMonitoringAxisDto.AxisName;
            IsLinearAxis      = axisMonitoringAxisDto.IsLinear;
            IsCouplingAxis    = axisMonitoringAxisDto.IsCoupling;
            CouplingGroupNumber = axisMonitoringAxisDto.CouplingGroupNumber;
            IsSimulatedAxis   = axisMonitoringAxisDto.IsSimulated;
            // Assigned through the setters, which compare against the default false. Each group
            // present in the DTO is therefore also sent to SetSafetyStopGroupMonitoring(true, n,
            // axisId, controllerId) during construction, while absent groups stay false without a
            // call. Example: groups {2, 5} set flags 2 and 5 and cause two service calls.
            IsSafetyStopAxisGroup1Monitored = axisMonitoringAxisDto.MonitoredSafetyStopAxisGroups.Contains(1u);
            IsSafetyStopAxisGroup2Monitored = axisMonitoringAxisDto.MonitoredSafetyStopAxisGroups.Contains(2u);
            IsSafetyStopAxisGroup3Monitored = axisMonitoringAxisDto.MonitoredSafetyStopAxisGroups.Contains(3u);
            IsSafetyStopAxisGroup4Monitored = axisMonitoringAxisDto.MonitoredSafetyStopAxisGroups.Contains(4u);
            IsSafetyStopAxisGroup5Monitored = axisMonitoringAxisDto.MonitoredSafetyStopAxisGroups.Contains(5u);
            IsSafetyStopAxisGroup6Monitored = axisMonitoringAxisDto.MonitoredSafetyStopAxisGroups.Contains(6u);
            RobotName = appService.GetRobotName(axisId, controllerId);

            // The predicate is true whenever CouplingGroupNumber is not 0. That property is
            // read-only, so the result cannot change for this instance.
            CouplingGroupLock = new LockCondition(lc => CouplingGroupNumber != 0, Resources.LockCouplingGroup);
            // Subscribed after all initial assignments, so this instance's handler does not see
            // events caused by the constructor's own service calls.
            appService.StoppingGroupMonitoringChanged += AppService_StoppingGroupMonitoringChanged;
        }

        /// <summary>
        /// Releases the lock first and then detaches the handler. Without the detach, the service's
        /// event keeps this view model referenced.
        /// </summary>
        public void Dispose()
        {
            CouplingGroupLock.Dispose();
            appService.StoppingGroupMonitoringChanged -= AppService_StoppingGroupMonitoringChanged;
        }

        public string AxisName { get; }

        public ILockCondition CouplingGroupLock { get; }

        public uint CouplingGroupNumber { get; }

        public bool IsCouplingAxis { get; }

        public bool IsLinearAxis { get; }

        public bool IsSafetyStopAxisGroup1Monitored
        {
            get => isSafetyStopAxisGroup1Monitored;
            set
            {
                // An unchanged value returns early, with no service call and no notification.
                if (isSafetyStopAxisGroup1Monitored == value)
                {
                    return;
                }

                isSafetyStopAxisGroup1Monitored = value;
                // The group number is a literal here; the six group properties differ only in
                // their field and this number.
                appService.SetSafetyStopGroupMonitoring(value, 1, axisId, controllerId);
                NotifyOfPropertyChange(() => IsSafetyStopAxisGroup1Monitored);
            }
        }

        public bool IsSafetyStopAxisGroup2Monitored
        {
            get => isSafetyStopAxisGroup2Monitored;
            set
            {
                if (isSafetyStopAxisGroup2Monitored == value)
                {
                    return;
                }

                isSafetyStopAxisGroup2Monitored = value;
                appService.SetSafetyStopGroupMonitoring(value, 2, axisId, controllerId);
                NotifyOfPropertyChange(() => IsSafetyStopAxisGroup2Monitored);
            }
        }

        public bool IsSafetyStopAxisGroup3Monitored
        {
            get => isSafetyStopAxisGroup3Monitored;
            set
            {
                if (isSafetyStopAxisGroup3Monitored == value)
                {
                    return;
                }

                isSafetyStopAxisGroup3Monitored = value;
                appService.SetSafetyStopGroupMonitoring(value, 3, axisId, controllerId);
                NotifyOfPropertyChange(() => IsSafetyStopAxisGroup3Monitored);
            }
        }

        public bool IsSafetyStopAxisGroup4Monitored
        {
            get => isSafetyStopAxisGroup4Monitored;
            set
            {
                if (isSafetyStopAxisGroup4Monitored == value)
                {
                    return;
                }

                isSafetyStopAxisGroup4Monitored = value;
                appService.SetSafetyStopGroupMonitoring(value, 4, axisId, controllerId);
                NotifyOfPropertyChange(() => IsSafetyStopAxisGroup4Monitored);
            }
        }

        public bool IsSafetyStopAxisGroup5Monitored
        {
            get => isSafetyStopAxisGroup5Monitored;
            set
            {
                if (isSafetyStopAxisGroup5Monitored == value)
                {
                    return;
                }

                isSafetyStopAxisGroup5Monitored = value;
                appService.SetSafetyStopGroupMonitoring(value, 5, axisId, controllerId);
                NotifyOfPropertyChange(() => IsSafetyStopAxisGroup5Monitored);
            }
        }

        public bool IsSafetyStopAxisGroup6Monitored
        {
            get => isSafetyStopAxisGroup6Monitored;
            set
            {
                if (isSafetyStopAxisGroup6Monitored == value)
                {
                    return;
                }

                isSafetyStopAxisGroup6Monitored = value;
                appService.SetSafetyStopGroupMonitoring(value, 6, axisId, controllerId);
                NotifyOfPropertyChange(() => IsSafetyStopAxisGroup6Monitored);
            }
        }

        public bool IsSimulatedAxis { get; }

        public string RobotName { get; }

        void AppService_StoppingGroupMonitoringChanged(object sender, AxisParameterChangedEventArgs e)
        {
            // Only events for this axis and controller are handled.
            if (!e.AxisId.Equals(axisId) || !e.ControllerId.Equals(controllerId))
            {
                return;
            }

            // Without an axis DTO as sender there is nothing to read, so the flags stay as they
            // are.
            if (!(sender is IAxisMonitoringAxisDto safetyAxisDto))
            {
                return;
            }

            // The fields are written directly, so the refreshed state is not forwarded to
            // SetSafetyStopGroupMonitoring again. Example: groups {1, 3} set flags 1 and 3 true
            // and the other four false.
            isSafetyStopAxisGroup1Monitored = safetyAxisDto.MonitoredSafetyStopAxisGroups.Contains(1u);
            isSafetyStopAxisGroup2Monitored = safetyAxisDto.MonitoredSafetyStopAxisGroups.Contains(2u);
            isSafetyStopAxisGroup3Monitored = safetyAxisDto.MonitoredSafetyStopAxisGroups.Contains(3u);
            isSafetyStopAxisGroup4Monitored = safetyAxisDto.MonitoredSafetyStopAxisGroups.Contains(4u);
            isSafetyStopAxisGroup5Monitored = safetyAxisDto.MonitoredSafetyStopAxisGroups.Contains(5u);
            isSafetyStopAxisGroup6Monitored = safetyAxisDto.MonitoredSafetyStopAxisGroups.Contains(6u);

            // All six notifications are raised, even for flags that did not change, because the
            // handler does not track which ones differ.
            NotifyOfPropertyChange(() => IsSafetyStopAxisGroup1Monitored);
            NotifyOfPropertyChange(() => IsSafetyStopAxisGroup2Monitored);
            NotifyOfPropertyChange(() => IsSafetyStopAxisGroup3Monitored);
            NotifyOfPropertyChange(() => IsSafetyStopAxisGroup4Monitored);
            NotifyOfPropertyChange(() => IsSafetyStopAxisGroup5Monitored);
            NotifyOfPropertyChange(() => IsSafetyStopAxisGroup6Monitored);
        }
    }
}
