using System.Collections.Generic;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;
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

        private IParameterValueRepository valueRepository;

        /// <summary>Opens the .SG file; its header revision selects the parameter descriptions.</summary>
        public void Initialize(string pathToSgFile)
        {
            var revision = new SctlParaSgContainer(pathToSgFile).GetHeader().Revision;
            valueRepository = ParameterValueRepositoryCreator.CreateParameterValueRepository(pathToSgFile, CreateParameterInfoRepository(revision));
            valueRepository.InitAll();
        }

        public IList<IParameterValue> GetAllParameters()
        {
            return valueRepository.GetAll();
        }
    }
}
