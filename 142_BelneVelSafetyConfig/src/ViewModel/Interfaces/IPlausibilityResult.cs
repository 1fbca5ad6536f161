/*
 * Describes one plausibility finding. State is the only member with a setter, so a finding's state
 * can change while its id, message, solution and type stay fixed.
 */
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IPlausibilityResult
    {
        string Id { get; }
        ILocalizedMessage Message { get; }
        PlausibilitySolution Solution { get; }
        PlausibilityState State { get; set; }
        PlausibilityType Type { get; }
    }
}
