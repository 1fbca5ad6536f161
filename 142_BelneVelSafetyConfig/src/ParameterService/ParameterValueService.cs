using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel;

namespace BelneVel.SafetyConfig.ParameterService.ParameterValue
{
    /// <summary>
    /// Provides the parameter descriptions needed to pack parameter values of a device revision.
    /// </summary>
    public class ParameterValueService
    {
        public DevUserSettingsRepository CreateParameterInfoRepository(uint revision)
        {
            return new ParameterInfoRepositoryCreator().CreateFromRevision(revision);
        }
    }
}
