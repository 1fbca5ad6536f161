/*
 * Bundles the restricted-area braking data with axis data for one plausibility check.
 */
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IBrakeBeforeRestrictedAreasPlausibilityParameters
    {
        ISafetyBrakeBeforeRestrictedAreasData BrakeBeforeRestrictedAreasData { get; }
        ISafetyAxisData AxisData { get; }
    }
}
