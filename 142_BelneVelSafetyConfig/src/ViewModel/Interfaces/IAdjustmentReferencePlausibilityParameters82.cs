using System.Collections.Generic;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the AdjustmentReferencePlausibilityCheck class. For internal use only.
    /// </summary>
    public interface IAdjustmentReferencePlausibilityParameters82
    {
        /// <summary>
        /// Same inputs as the non-82 parameters, but without SafeSingleBrakeOption.
        /// </summary>
        IList<ISafetyAxis> Axes { get; }
        LandaliaEnvironment LandaliaEnvironment { get; }
        ISafetyMachineData MachineData { get; }

    }
}
