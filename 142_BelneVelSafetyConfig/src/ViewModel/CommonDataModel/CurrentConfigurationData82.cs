/*
 * Computes the same summary counts as the newer layout, but reads the axis, space, tool and common
 * data from the view model on every UpdateData call instead of keeping references. It leaves
 * cartesian monitoring and the safety interface key untouched. The constructor runs UpdateData
 * once, so the properties are set from the start.
 */
namespace BelneVel.SafetyConfig.ViewModel.CommonDataModel
{
    using System;
    using System.Linq;
    using BelneVel.Interfaces.Safety;

    /// <summary>
    /// Summary of an 8.2 safety configuration. It follows the parameter changes of the view model;
    /// this layout has no cartesian monitoring switch.
    /// </summary>
    public class CurrentConfigurationData82 : CurrentConfigurationDataBase
    {
        public CurrentConfigurationData82(SafetyConfigBaseVM82 viewModel)
            : base(viewModel)
        {
            this.UpdateData(this, EventArgs.Empty);
        }

        protected internal override void UpdateData(object sender, EventArgs args)
        {
            // The view model is cast on each call, so the counts reflect whatever data the view
            // model holds at that moment.
            var data = (ISafetyConfigDataAccess)this.viewModel;
            this.SafeOperationEnabled = IsOn(data.CommonData?.SafeOperationEnabled);
            this.ConfiguredAxesMonitored = data.AxisData?.Axes.Count(a => IsOn(a?.MonitoringEnabled)) ?? 0;

            // Only activated spaces count; protected spaces are counted among all active ones,
            // cartesian or not.
            var activeSpaces = data.SpaceData?.MonitoringSpaces.Where(s => IsOn(s.Activation)).ToList();
            this.ConfiguredMonitoringSpaces = activeSpaces?.Count(s => s.IsCartesianSpace) ?? 0;
            this.ConfiguredAxisSpaces = activeSpaces?.Count(s => !s.IsCartesianSpace) ?? 0;
            this.ConfiguredProtectedSpaces = activeSpaces?.Count(s => IsOn(s.IsProtectedSpace)) ?? 0;
            this.ConfiguredTools = data.ToolData?.Tools.Count(t => IsOn(t.Activation)) ?? 0;
            this.MonitoringStatusKey = this.SafeOperationEnabled ? "SafeOperationEnabled" : "SafeOperationDisabled";
            this.OnPropertyChanged(null);
        }

        /// <summary>
        /// A null value counts as off.
        /// </summary>
        private static bool IsOn(IEnumValueData value)
        {
            return value != null && value.CurrentBoolValue;
        }
    }
}
