using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan
{
    /// <summary>
    /// Runs all steps of a plan against the given data container and reports progress while
    /// running.
    /// </summary>
    public interface IInspectionPlanRunner
    {
        #region Methods

        /// <summary>
        /// Runs an inspection plan.
        /// </summary>
        /// <param name="inspectionPlan">The inspection plan to run.</param>
        /// <param name="dataContainer">DataContainer.</param>
        /// <param name="progress">progress notification object.</param>
        /// <param name="maxStepExecutionDuration">Descibes the maximum execution duration allowed for a step.
        /// A value zero indicates no limit.</param>
        /// <param name="isProjectInspectionPlan">Determines whether the inspection plan is part of the project and is stored in archive directory.</param>
        /// <param name="executedOn">Describes the start time of the inspection.</param>
        /// <param name="originalProjectPath">Path to the robot project (.src) file.</param>
        /// <returns>Returns an inspection plan run result.</returns>
        InspectionPlanRunResult Run([NotNull] InspectionPlan inspectionPlan, [NotNull] IContainer dataContainer, [NotNull]IProgress progress, int maxStepExecutionDuration, bool isProjectInspectionPlan, DateTime executedOn, [CanBeNull] string originalProjectPath = null);
        #endregion Methods
    }
}
