/*
 * Returns a controller's ISafetyInterfaceData, looked up by its id string.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyInterfaceDataProv
    {
        ISafetyInterfaceData GetSafetyInterfaceData(string controllerId);
    }
}
