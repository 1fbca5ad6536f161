using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Run;
using System;
using System.Linq;

namespace BelneVel.InspectionCore.VersionIndependent.Logic.Run
{
    /// <summary>
    /// Provides members to create, read and modify run result inspection plan info.
    /// </summary>
    public class RunResultInspectionPlanInfoProvider : IRunResultInspectionPlanInfoProvider
    {
        private readonly IInspectionLogger logger;

        /// <summary> Initializes a new instance of the <see cref="RunResultInspectionPlanInfoProvider"/> class. </summary>
        /// <param name="logger">Logger to write logging.</param>
        public RunResultInspectionPlanInfoProvider([NotNull] IInspectionLogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.logger = logger;
        }

        /// <summary>
        /// Creates an object containing all required information of an inspection plan configuration used to execute an inspection.
        /// </summary>
        /// <param name="inspectionPlan">The inspection plan used for inspection.</param>
        /// <param name="isProjectInspectionPlan">
        /// Determines whether the provided inspection plan is a project or system inspection plan.
        /// <c>True</c> if the inspection plan is a project inspection plan, otherwise <c>false</c>
        /// </param>
        /// <returns>
        /// The inspection plan configuration if it could be created; otherwise <c>null</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><c>inspectionPlan</c> is <c>null</c>.</exception>
        public RunResultInspectionPlanConfiguration CreateInspectionPlanConfiguration([NotNull] InspectionPlan inspectionPlan, bool isProjectInspectionPlan)
        {
            if (inspectionPlan == null)
            {
                throw new ArgumentNullException("inspectionPlan");
            }

            try
            {
                // FileName goes into the log, while the configuration below copies Name,
                // Description and Checksum.
                var logMessage = "Create inspection plan configuration for inspection plan '{0}' to be used within inspection plan run result.".FormatInvariant(inspectionPlan.FileName);
                this.logger.WriteInfo(logMessage);

                InspectionPlanConfiguration inspectionPlanConfiguration = new InspectionPlanConfiguration(inspectionPlan.Identifier)
                {
                    Name = inspectionPlan.Name,
                    Description = inspectionPlan.Description,
                    Checksum = inspectionPlan.Checksum
                };

                // A plan without a step list still yields a configuration, just one with no step
                // configurations.
                if (inspectionPlan.InspectionSteps != null)
                {
                    // Steps without a configuration are skipped, and the remaining ones keep their
                    // order. For example, with five steps of which one lacks a configuration, four
                    // entries are added.
                    foreach (var inspectionStep in inspectionPlan.InspectionSteps.Where(inspectionStep => inspectionStep.InspectionStepConfiguration != null))
                    {
                        inspectionPlanConfiguration.InspectionStepConfigurations.Add(inspectionStep.InspectionStepConfiguration);
                    }
                }

                // This mirrors the static InspectionPlanProvider.CreateInspectionPlanConfiguration
                // and adds the project or system flag; both must be kept in step.
                var runResultInspectionPlanConfiguration = new RunResultInspectionPlanConfiguration(inspectionPlanConfiguration)
                {
                    IsProjectInspectionPlan = isProjectInspectionPlan
                };

                return runResultInspectionPlanConfiguration;
            }
            catch (Exception exception)
            {
                this.logger.WriteError(exception, "Error occurred during creating inspection plan configuration.");
                return null;
            }
        }
    }
}
