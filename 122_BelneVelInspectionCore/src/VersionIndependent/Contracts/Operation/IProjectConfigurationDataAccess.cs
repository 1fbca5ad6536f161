using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using JetBrains.Annotations;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// Loads plans stored inside a robot project; the controller chooses the project part and the
    /// path chooses the archive.
    /// </summary>
    public interface IProjectConfigurationDataAccess
    {
        #region Methods

        /// <summary>
        /// Loads all project inspection plans in a given directory.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="inspectionPlanArchiveFolderPath">Path to the archive directory where the inspection plans are located.</param>
        /// <returns>A list of inspection plans.</returns>
        IList<DeserializationResult> LoadInspectionPlans([NotNull] IDeviceController deviceController, string inspectionPlanArchiveFolderPath);

        #endregion Methods
    }
}
