/*
 * Imports external inspection plan configurations into the plans folder.
 * LoadInspectionPlanConfigurations reads file paths into DeserializationResult values, and
 * GetDuplicateNames compares imported names against the existing ones. The two Enforce methods
 * return nothing; they take the imported configuration together with the existing names or Guids.
 * BuildUniqueFileName returns the name that SaveInspectionPlanConfiguration then takes as its
 * uniqueFileName argument, so it has to run before the save. LoadImportedInspectionPlans reads the
 * imported file names from the plans directory into an InspectionPlansLoadResult.
 */
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation
{
    public interface IImporter
    {
        string BuildUniqueFileName(InspectionPlanConfiguration importedConfiguration, ICollection<string> existingFileNames);

        void EnforceUniqueIdentifier(InspectionPlanConfiguration importedConfiguration, IEnumerable<System.Guid> existingIdentifiers);

        void EnforceUniqueName(InspectionPlanConfiguration importedConfiguration, ICollection<string> existingNames);

        IEnumerable<string> GetDuplicateNames(IEnumerable<string> importedConfigurationNames, ICollection<string> existingNames);

        InspectionPlansLoadResult LoadImportedInspectionPlans(ICollection<string> importedFileNames, string inspectionPlansDirectoryPath);

        IEnumerable<DeserializationResult> LoadInspectionPlanConfigurations(IEnumerable<string> importFilePaths);

        void SaveInspectionPlanConfiguration(InspectionPlanConfiguration importedConfiguration, string uniqueFileName, string inspectionPlansFolder);
    }
}
