/*
 * Reads and renames the project meta data of one controller's safety configuration through an
 * imported provider. Each read converts the provider's model to a DTO. SetSafetyConfigName first
 * writes the name into the model. It then raises SafetyConfigNameChanged with a DTO built after
 * that write as the sender, and the controller ID plus the model's validation result in the event
 * args, so subscribers get the new name and its validity together.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// The App service for the safety configuration meta data.
    /// </summary>
    [Export(typeof(ISafetyConfigMetaDataAppService))]
    public class SafetyConfigMetaDataAppService : ISafetyConfigMetaDataAppService
    {
        /// <summary>
        /// Supplied by composition through the importing constructor; every read and write looks up
        /// the model through it by controller ID.
        /// </summary>
        private readonly ISafetyConfigMetaDataProv modelProvider;

        /// <summary>
        /// Default constructor with the model provider imported.
        /// </summary>
        [ImportingConstructor]
        public SafetyConfigMetaDataAppService([Import] ISafetyConfigMetaDataProv modelProvider)
        {
            this.modelProvider = modelProvider;
        }

        /// <see cref="ISafetyConfigMetaDataAppService.SafetyConfigNameChanged"/>
        public event EventHandler<SafetyConfigMetaDataEventArgs>? SafetyConfigNameChanged;

        /// <see cref="ISafetyConfigMetaDataAppService.GetSafetyConfigMetaDataDto"/>
        public ISafetyConfigMetaDataDto GetSafetyConfigMetaDataDto(string controllerId)
        {
            // Builds a new DTO on each call, so it reflects the model's current values, including
            // any name set before.
            return this.modelProvider.GetProjectMetaData(controllerId).AsDto();
        }

        /// <see cref="ISafetyConfigMetaDataAppService.SetSafetyConfigName"/>
        public void SetSafetyConfigName(string configurationName, string controllerId)
        {
            // Get model
            var projectModel = this.modelProvider.GetProjectMetaData(controllerId);

            // Execute change on model
            projectModel.ProjectName.CurrentValue = configurationName;

            // Raise
            SafetyConfigNameChanged?.Invoke(projectModel.AsDto(), new SafetyConfigMetaDataEventArgs(controllerId, projectModel.Validate()));
        }
    }
}
