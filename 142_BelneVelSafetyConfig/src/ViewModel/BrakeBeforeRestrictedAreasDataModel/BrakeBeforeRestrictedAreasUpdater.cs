using System.Linq;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.BrakeBeforeRestrictedAreasDataModel
{
    /// <summary>
    /// Keeps the axis values of braking before restricted areas consistent with the option: while
    /// it is switched off, ramp stop group and brake ramp gradient of every axis keep their defaults.
    /// </summary>
    public class BrakeBeforeRestrictedAreasUpdater : ISafetyBrakeBeforeRestrictedAreasUpdater
    {
        /// <returns>True when a value was changed.</returns>
        public bool UpdateParameters(ISafetyConfigBaseVM safetyConfig)
        {
            var dataAccess = safetyConfig as ISafetyConfigDataAccess;
            if (dataAccess?.BrakeBeforeRestrictedAreasData == null || dataAccess.BrakeBeforeRestrictedAreasData.IsActivated || dataAccess.AxisData == null)
            {
                return false;
            }

            bool changed = false;
            foreach (ISafetyAxis axis in dataAccess.AxisData.Axes.Where(a => a != null))
            {
                changed |= ResetToDefault(axis.RampStopGroup);
                changed |= ResetToDefault(axis.BrakeRampGradient);
            }

            return changed;
        }

        private static bool ResetToDefault(IValueData value)
        {
            if (value == null || value.CurrentValue == value.DefaultValueString)
            {
                return false;
            }

            value.ToDefault();
            return true;
        }
    }
}
