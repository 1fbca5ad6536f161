/*
 * Counts what the current safety configuration monitors, using the axis, space, tool and common
 * data handed to the constructor, and keeps the results and resource keys as properties for
 * display. The constructor keeps the four sources, builds the safety interface summary and then
 * runs UpdateData once, so the properties are filled from the start. UpdateData has an event
 * handler signature, so it can be rerun whenever a source changes. Any source may be null, which
 * yields zero counts and disabled states.
 */
namespace BelneVel.SafetyConfig.ViewModel.CommonDataModel
{
    using System;
    using System.Linq;
    using BelneVel.Atoms.Device;
    using BelneVel.Interfaces.Safety;
    using Common.BusConfiguration;

    /// <summary>
    /// Summary of the current safety configuration for the overview and the export: how many axes,
    /// spaces and tools are monitored, and which safety interface is used.
    /// </summary>
    public class CurrentConfigurationData : CurrentConfigurationDataBase
    {
        private readonly ISafetyAxisData axisData;
        private readonly ISafetySpaceData spaceData;
        private readonly ISafetyToolData toolData;
        private readonly ICommonSafetyData commonData;

        public CurrentConfigurationData(ISafetyAxisData axisData, ISafetySpaceData spaceData, ISafetyToolData toolData,
            ICommonSafetyData commonData, IDeviceController deviceController, ICommunicationInterface communicationInterface)
        {
            this.axisData = axisData;
            this.spaceData = spaceData;
            this.toolData = toolData;
            this.commonData = commonData;
            // Built before the first UpdateData, which reads its SafetyInterfaceKey.
            this.SafetyInterfaceData = new SafetyInterfaceData(deviceController, communicationInterface);
            this.UpdateData(this, EventArgs.Empty);
        }

        protected internal override void UpdateData(object sender, EventArgs args)
        {
            this.SafeOperationEnabled = IsOn(this.commonData?.SafeOperationEnabled);
            this.CartesianMonitoringEnabled = IsOn(this.commonData?.CartesianMonitoringEnabled);
            // Null axis entries and entries without a monitoring switch count as not monitored.
            this.ConfiguredAxesMonitored = this.axisData?.Axes.Count(a => IsOn(a?.MonitoringEnabled)) ?? 0;

            // Only activated spaces are counted, and ToList fixes the filter once for the three
            // counts below. Example: two active cartesian spaces and one active axis space give 2
            // monitoring spaces and 1 axis space, while the protected count looks at all three
            // regardless of type.
            var activeSpaces = this.spaceData?.MonitoringSpaces.Where(s => IsOn(s.Activation)).ToList();
            this.ConfiguredMonitoringSpaces = activeSpaces?.Count(s => s.IsCartesianSpace) ?? 0;
            this.ConfiguredAxisSpaces = activeSpaces?.Count(s => !s.IsCartesianSpace) ?? 0;
            this.ConfiguredProtectedSpaces = activeSpaces?.Count(s => IsOn(s.IsProtectedSpace)) ?? 0;
            this.ConfiguredTools = this.toolData?.Tools.Count(t => IsOn(t.Activation)) ?? 0;

            this.MonitoringStatusKey = this.SafeOperationEnabled ? "SafeOperationEnabled" : "SafeOperationDisabled";
            this.CartesianMonitoringStatusKey = this.CartesianMonitoringEnabled ? "CartesianMonitoringEnabled" : "CartesianMonitoringDisabled";
            this.SafetyInterfaceKey = this.SafetyInterfaceData.SafetyInterfaceKey;
            // A null property name tells listeners that every property may have changed, so one
            // notification refreshes all counts and keys.
            this.OnPropertyChanged(null);
        }

        /// <summary>
        /// Treats a missing value as off, so an absent parameter never counts as enabled.
        /// </summary>
        private static bool IsOn(IEnumValueData value)
        {
            return value != null && value.CurrentBoolValue;
        }
    }
}
