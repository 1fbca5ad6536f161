/*
 * Returns a controller's ISafetyIdData, looked up by its id.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyIdDataProvider
    {
        ISafetyIdData GetSafetyIdData(string controllerId);
    }
}
