/*
 * Returns a controller's ISafetyNetworkData, looked up by its id string.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyNetworkDataProvider
    {
        ISafetyNetworkData GetSafetyNetworkData(string controllerId);
    }
}
