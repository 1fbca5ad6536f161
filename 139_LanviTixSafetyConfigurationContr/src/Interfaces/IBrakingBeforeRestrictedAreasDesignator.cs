/*
 * Identifies braking before restricted areas by the id of its controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IBrakingBeforeRestrictedAreasDesignator
    {
        string ControllerId { get; }
    }
}
