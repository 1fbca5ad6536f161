/*
 * Imports synchronization parameters and reports the outcome as a bool.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.ParametersReader
{
    public interface IParametersReader
    {
        bool ImportSyncParameters();
    }
}
