/*
 * Returns a controller's project metadata, looked up by its id string.
 */
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData
{
    public interface ISafetyConfigMetaDataProv
    {
        IProjectMetaData GetProjectMetaData(string controllerId);
    }
}
