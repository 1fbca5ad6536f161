/*
 * Contract to switch braking before restricted areas on or off and to query it.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features
{
    public interface IBrakingBeforeRestrictedAreas
    {
        void Activate();
        void Deactivate();
        bool IsActive { get; }
    }
}
