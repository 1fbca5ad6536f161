/*
 * Updates brake-before-restricted-areas parameters on a view model and returns a bool.
 */
namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyBrakeBeforeRestrictedAreasUpdater
    {
        bool UpdateParameters(ISafetyConfigBaseVM safetyConfig);
    }
}
