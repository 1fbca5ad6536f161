/*
 * Stores and loads the inspection plans to run after code generation through the configuration
 * service, under the section name of CodeGenerationInspectionPlans.
 */
using System;
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using Syritia.Components;

namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    /// <summary>
    /// Reads and writes the inspection plans to run after code generation in the user
    /// configuration section <see cref="CodeGenerationInspectionPlans.SectionName"/>.
    /// </summary>
    public class UserConfigAccess : IUserConfigAccess
    {
        private readonly ISyritiaConfigurationService configurationService;

        public UserConfigAccess(ISyritiaConfigurationService configurationService)
        {
            this.configurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));
        }

        public void OverwriteCodeGenerationInspectionPlans(CodeGenerationInspectionPlans inspectionPlans)
        {
            // A null argument is written as an empty CodeGenerationInspectionPlans object rather
            // than as null.
            this.configurationService.WriteConfiguration(CodeGenerationInspectionPlans.SectionName, inspectionPlans ?? new CodeGenerationInspectionPlans());
        }

        public List<InspectionPlanToRun> ReadCodeGenerationInspectionPlans()
        {
            // The as cast gives null when the read value is null or of another type; then, as when
            // the stored list is null, a new empty list is returned that is not stored, so
            // persisting changes needs OverwriteCodeGenerationInspectionPlans.
            var stored = this.configurationService.ReadConfiguration(CodeGenerationInspectionPlans.SectionName) as CodeGenerationInspectionPlans;
            return stored?.InspectionPlans ?? new List<InspectionPlanToRun>();
        }
    }
}
