/*
 * Configuration section, registered under SectionName, that holds the plans to run, each given by
 * identifier and a deployment-blocking flag.
 */
using System.Collections.Generic;
using Syritia.Components;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration
{
    /// <summary>
    ///     Configuration-Section for the list of inspection plans to run
    /// </summary>
    public class CodeGenerationInspectionPlans : SyritiaComponentConfiguration
    {
        public const string SectionName = "BelneVel.InspectionPlansToRun";

        public CodeGenerationInspectionPlans()
        {
            // The list is created here and the setter is private, so callers add entries instead
            // of replacing the list.
            InspectionPlans = new List<InspectionPlanToRun>();
        }

        public List<InspectionPlanToRun> InspectionPlans
        {
            get;
            private set;
        }
    }
}
