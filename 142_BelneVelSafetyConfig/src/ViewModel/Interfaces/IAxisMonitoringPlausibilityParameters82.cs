using System.Collections.Generic;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the AxisMonitoringPlausibilityCheck82 class. For internal use only.
    /// </summary>
    public interface IAxisMonitoringPlausibilityParameters82
    {
        bool A4Fix { get; }
        bool A5Link { get; }
        IList<ISafetyAxis> Axes { get; }
        /// <summary>
        /// This variant passes interface flags instead of monitoring spaces and stop groups.
        /// </summary>
        bool IsProfiSafeInterface { get; }
        bool IsSibExtendedConfigured { get; }
        bool SafetyStopEnabled { get; }
    }
}
