/*
 * Returns a controller's ICipSafetyData, looked up by its id.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ICipSafetyDataProvider
    {
        ICipSafetyData GetCipSafetyData(string controllerId);
    }
}
