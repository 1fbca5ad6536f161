using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// File-level storage of inspection plan configurations, addressed by paths.
    /// </summary>
    public interface IConfigurationDataAccess
    {
        #region Methods

        /// <summary>
        /// Saves an inspection plan.
        /// </summary>
        /// <param name="inspectionPlanConfiguration">An inspection plan.</param>
        /// <param name="inspectionPlanFullPath">The full path, where the plan will be stored.</param>
        void SaveInspectionPlan([NotNull] InspectionPlanConfiguration inspectionPlanConfiguration, string inspectionPlanFullPath);

        /// <summary>
        /// Deletes an inspection plan permanently.
        /// </summary>
        /// <param name="inspectionPlanName">Name of the inspection plan without extensions, includes the .Inspection.xml extension.</param>
        /// <param name="inspectionPlanFileName">The name of the file containing the inspection plan.</param>
        /// <param name="inspectionPlansDirectoryPath">The path to the directory containing the inspection plan.</param>
        /// <returns>Returns true if the file was deleted. Returns false if the file was not deleted.</returns>
        bool DeleteInspectionPlan([NotNull] string inspectionPlanName, [NotNull] string inspectionPlanFileName, [NotNull] string inspectionPlansDirectoryPath);

        /// <summary>
        /// Loads an inspection plan from a file.
        /// </summary>
        /// <param name="inspectionPlanFullPath">The full path to the inpection plan.</param>
        /// <returns>Returns the inspection plan.</returns>
        DeserializationResult LoadInspectionPlan([NotNull] string inspectionPlanFullPath);

        /// <summary>
        /// Loads all inspection plans in a given directory.
        /// </summary>
        /// <param name="inspectionPlansDirectoryPath">Path to the directory where the inspection plans are located.</param>
        /// <returns>A list of inspection plans.</returns>
        IList<DeserializationResult> LoadInspectionPlans([NotNull] string inspectionPlansDirectoryPath);

        #endregion Methods
    }
}
