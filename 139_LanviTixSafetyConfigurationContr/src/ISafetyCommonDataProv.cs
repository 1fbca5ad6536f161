/*
 * Returns the common safety data of a controller, looked up by its id string.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts
{
    public interface ISafetyCommonDataProv
    {
        ICommonSafetyData GetCommonData(string controllerId);
    }
}
