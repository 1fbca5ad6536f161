/*
 * Loads the parameter values of a safety .SG file, together with the parameter descriptions for
 * that file's revision, and answers lookups and CRC queries over them. Initialize must run first:
 * it reads the header revision, builds the matching info repository, then builds the value
 * repository from the same file using it and fills it. Every other instance method relies on these
 * two fields. They stay null until Initialize runs, so calling those methods earlier throws
 * NullReferenceException.
 */
using System.Collections.Generic;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;
using BelneVel.SafetyConfig.ViewModel;

namespace BelneVel.SafetyConfig.ParameterService.ParameterValue
{
    /// <summary>
    /// Provides the parameter descriptions needed to pack parameter values of a device revision.
    /// </summary>
    public class ParameterValueService : IParameterValueService
    {
        /// <summary>
        /// A new creator and repository are made on every call; nothing is cached.
        /// </summary>
        public DevUserSettingsRepository CreateParameterInfoRepository(uint revision)
        {
            return new ParameterInfoRepositoryCreator().CreateFromRevision(revision);
        }

        private IParameterValueRepository valueRepository;

        private DevUserSettingsRepository infoRepository;

        /// <summary>Opens the .SG file; its header revision selects the parameter descriptions.</summary>
        public void Initialize(string pathToSgFile)
        {
            var revision = new SctlParaSgContainer(pathToSgFile).GetHeader().Revision;
            // The info repository must exist first because the value repository is created from
            // it.
            infoRepository = CreateParameterInfoRepository(revision);
            valueRepository = ParameterValueRepositoryCreator.CreateParameterValueRepository(pathToSgFile, infoRepository);
            // InitAll runs before the method returns, so later Get and GetAll calls work on a
            // filled repository.
            valueRepository.InitAll();
        }

        public IList<IParameterValue> GetAllParameters()
        {
            return valueRepository.GetAll();
        }

        public IParameterValue GetParameter(string parameterId)
        {
            return valueRepository.Get(parameterId);
        }

        public IParameterInfo GetParameterInfo(string parameterId)
        {
            return infoRepository.Get(parameterId);
        }

        /// <summary>
        /// Both CRC methods take the same two repositories, so they reflect the values currently
        /// held there.
        /// </summary>
        public int GetParameterCrc()
        {
            return ParameterCrcHandler.GetParameterCrc(infoRepository, valueRepository);
        }

        public string GetParameterCrcFormatted()
        {
            return ParameterCrcHandler.GetParameterCrcFormatted(infoRepository, valueRepository);
        }
    }
}
