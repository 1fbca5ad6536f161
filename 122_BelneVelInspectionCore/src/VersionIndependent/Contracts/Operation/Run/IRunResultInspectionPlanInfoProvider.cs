using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Run
{
    /// <summary>
    /// Encapsulates the creation of run result data.
    /// </summary>
    public interface IRunResultInspectionPlanInfoProvider
    {
        /// <summary>
        /// Creates a snapshot of the required InspectionPlan data for run result documentation.
        /// The reason for creating a snapshot is, that the InspectionPlan could be changed e.g. if the user steps via manual debugging.
        /// </summary>
        /// <param name="inspectionPlan">InspectionPlan data.</param>
        /// <param name="isProjectInspectionPlan">Indicates whether the InspectionPlan is a refrence to the InspectionPlan included in the robot project or a user InspectionPlan, which is completelly independent of the robot project.</param>
        /// <returns>RunResultInspectionPlanConfiguration data.</returns>
        RunResultInspectionPlanConfiguration CreateInspectionPlanConfiguration([NotNull] InspectionPlan inspectionPlan, bool isProjectInspectionPlan);
    }
}
