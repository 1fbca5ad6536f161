/*
 * Returns the safety machine data of a controller, looked up by its id string.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts
{
    public interface ISafetyMachineDataProv
    {
        ISafetyMachineData GetMachineData(string controllerId);
    }
}
