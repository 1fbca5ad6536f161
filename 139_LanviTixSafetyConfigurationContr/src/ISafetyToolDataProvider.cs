/*
 * Returns the dynamic safety tool data of a controller, looked up by its id.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts
{
    public interface ISafetyToolDataProvider
    {
        IDynamicSafetyToolData GetToolData(string controllerId);
    }
}
