using System.Collections.Generic;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="AdjustmentReferencePlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IAdjustmentReferencePlausibilityParameters
    {
        IList<ISafetyAxis> Axes { get; }
        LandaliaEnvironment LandaliaEnvironment { get; }
        ISafetyMachineData MachineData { get; }
        /// <summary>
        /// Only this variant carries the single brake option; the 82 variant leaves it out.
        /// </summary>
        bool SafeSingleBrakeOption { get; }

    }
}
