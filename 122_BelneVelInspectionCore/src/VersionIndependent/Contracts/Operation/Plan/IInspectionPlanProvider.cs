using BelneVel.Atoms.Device;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan
{
    /// <summary>
    /// Plan-level storage API; saving and deleting report failure through a bool rather than an
    /// exception.
    /// </summary>
    public interface IInspectionPlanProvider
    {
        #region Methods

        /// <summary>
        /// Saves an inspection plan.
        /// </summary>
        /// <param name="inspectionPlan">The inspection plan to save.</param>
        /// <param name="inspectionPlanPath">The path to where the plan will be stored.</param>
        /// <returns>True if the plan was saved. False if the plan wasn't saved.</returns>
        bool Save([NotNull] InspectionPlan inspectionPlan, string inspectionPlanPath);

        /// <summary>
        /// Saves several inspection plans.
        /// </summary>
        /// <param name="inspectionPlans">Inspection plans to be saved.</param>
        /// <param name="inspectionPlansDirectoryPath">The path to where the inspection plans will be stored.</param>
        /// <returns>True if the plans were saved. False if the plans wasn't saved.</returns>
        bool Save([NotNull] IEnumerable<InspectionPlan> inspectionPlans, string inspectionPlansDirectoryPath);

        /// <summary>
        /// Deletes an inspection plan permanently.
        /// </summary>
        /// <param name="inspectionPlan">The inspection plan.</param>
        /// <param name="inspectionPlansDirectoryPath">The path to where the inspection plans are stored.</param>
        /// <returns>Returns true if the deletion was successfull. Returns false if the deletion wasn't successfull.</returns>
        bool Delete([NotNull] InspectionPlan inspectionPlan, string inspectionPlansDirectoryPath);

        /// <summary>
        /// Loads all inspection plans from a given directory.
        /// </summary>
        /// <param name="inspectionPlansDirectoryPath">The path to the directory where the inspection plans are stored.</param>
        /// <returns>All inspection plans in the requested directory.</returns>
        InspectionPlansLoadResult LoadInspectionPlans(string inspectionPlansDirectoryPath);

        /// <summary>
        /// Loads an inspection plan from a given path.
        /// </summary>
        /// <param name="inspectionPlanFullPath">The full path to the inspection plan.</param>
        /// <returns>The inspection plan from the requested path.</returns>
        InspectionPlanLoadResult LoadInspectionPlan(string inspectionPlanFullPath);

        /// <summary>
        /// Loads all inspection plans from a given directory.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="externalFolderPath">The path to the ARCHIVE directory where the inspection plans are stored.</param>
        /// <returns>All project inspection plans in the requested directory.</returns>
        InspectionPlansLoadResult LoadProjectInspectionPlans([NotNull] IDeviceController deviceController, string externalFolderPath);

        #endregion Methods
    }
}
