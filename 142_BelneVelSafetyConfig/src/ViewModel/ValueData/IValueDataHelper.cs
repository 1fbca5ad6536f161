using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// Helpers for the value data of the safety data models.
    /// </summary>
    public static class IValueDataHelper
    {
        /// <summary>
        /// Puts the monitoring flag and both bounds of an axis range back to their defaults.
        /// </summary>
        public static void SetDefaultValues(this ISafetySingleAxisRange range)
        {
            range?.MonitoringEnabled?.ToDefault();
            range?.LowerBound?.ToDefault();
            range?.UpperBound?.ToDefault();
        }
    }
}
