/*
 * Returns a controller's ISafetyBrakeBeforeRestrictedAreasData, looked up by its id string.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts.BrakingBefore
{
    public interface IBrakingBeforeRestrictedAreaDataProvider
    {
        ISafetyBrakeBeforeRestrictedAreasData GetBbraData(string controllerId);
    }
}
