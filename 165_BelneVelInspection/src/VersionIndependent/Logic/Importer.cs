/*
 * Imports inspection plans. Unique values are derived against collections the caller passes in,
 * and the plans are saved and loaded through the configuration and plan services. Name and
 * file-name checks ignore case and add the chosen value to the given collection, so values picked
 * later in the same import also stay unique. Clashing names get " (n)", clashing file names "_n",
 * and a clashing identifier a new Guid. Load failures are collected per file name instead of
 * stopping the import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;

namespace BelneVel.Inspection.VersionIndependent.Logic
{
    /// <summary>
    /// Imports plan files through the configuration data access of the inspection core, giving
    /// clashing names, identifiers and file names a free value.
    /// </summary>
    public class Importer : IImporter
    {
        /// <summary>
        /// Every generated plan file name ends with this extension.
        /// </summary>
        private const string PlanFileExtension = ".xml";
        private readonly IConfigurationDataAccess configurationDataAccess;
        private readonly IInspectionPlanProvider inspectionPlanProvider;

        public Importer([NotNull] IConfigurationDataAccess configurationDataAccess, [NotNull] IInspectionPlanProvider inspectionPlanProvider)
        {
            this.configurationDataAccess = configurationDataAccess ?? throw new ArgumentNullException(nameof(configurationDataAccess));
            this.inspectionPlanProvider = inspectionPlanProvider ?? throw new ArgumentNullException(nameof(inspectionPlanProvider));
        }

        public string BuildUniqueFileName(InspectionPlanConfiguration importedConfiguration, ICollection<string> existingFileNames)
        {
            // Splitting on invalid characters and joining with "_" replaces each of them: "A<>B"
            // becomes "A__B".
            var baseName = string.Join("_", importedConfiguration.Name.Split(Path.GetInvalidFileNameChars()));
            var fileName = baseName + PlanFileExtension;
            // Example: if "Plan.xml" exists (in any case), "Plan_1.xml" is tried, then
            // "Plan_2.xml", until a free name is found.
            for (var suffix = 1; existingFileNames.Contains(fileName, StringComparer.OrdinalIgnoreCase); suffix++)
            {
                fileName = "{0}_{1}{2}".FormatInvariant(baseName, suffix, PlanFileExtension);
            }

            // Recording the name makes the next call in the same import skip it, so
            // existingFileNames must be a writable collection.
            existingFileNames.Add(fileName);
            return fileName;
        }

        public void EnforceUniqueIdentifier(InspectionPlanConfiguration importedConfiguration, IEnumerable<Guid> existingIdentifiers)
        {
            // Only a clashing identifier is replaced; otherwise the imported one is kept.
            if (existingIdentifiers.Contains(importedConfiguration.Identifier))
            {
                importedConfiguration.Identifier = Guid.NewGuid();
            }
        }

        public void EnforceUniqueName(InspectionPlanConfiguration importedConfiguration, ICollection<string> existingNames)
        {
            var name = importedConfiguration.Name;
            // The suffix always goes onto the original name, giving "Plan (1)", "Plan (2)", and
            // never "Plan (1) (1)".
            for (var suffix = 1; existingNames.Contains(name, StringComparer.OrdinalIgnoreCase); suffix++)
            {
                name = "{0} ({1})".FormatInvariant(importedConfiguration.Name, suffix);
            }

            importedConfiguration.Name = name;
            existingNames.Add(name);
        }

        public IEnumerable<string> GetDuplicateNames(IEnumerable<string> importedConfigurationNames, ICollection<string> existingNames)
        {
            // Returns the imported names that already exist, ignoring case, in import order.
            return importedConfigurationNames.Where(name => existingNames.Contains(name, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        public InspectionPlansLoadResult LoadImportedInspectionPlans(ICollection<string> importedFileNames, string inspectionPlansDirectoryPath)
        {
            var result = new InspectionPlansLoadResult();
            foreach (var fileName in importedFileNames)
            {
                // Each file name is resolved inside the plans directory.
                var loadResult = this.inspectionPlanProvider.LoadInspectionPlan(Path.Combine(inspectionPlansDirectoryPath, fileName));
                if (loadResult.InspectionPlan != null)
                {
                    result.InspectionPlans.Add(loadResult.InspectionPlan);
                }
                else
                {
                    // Failed files are keyed by name with the error type as text; a repeated name
                    // keeps only the last error.
                    result.NotLoadedInspectionPlanFiles[fileName] = loadResult.DeserializationErrorType.ToString();
                }
            }

            return result;
        }

        public IEnumerable<DeserializationResult> LoadInspectionPlanConfigurations(IEnumerable<string> importFilePaths)
        {
            // ToList makes every file load now, not when the result is enumerated.
            return importFilePaths.Select(path => this.configurationDataAccess.LoadInspectionPlan(path)).ToList();
        }

        public void SaveInspectionPlanConfiguration(InspectionPlanConfiguration importedConfiguration, string uniqueFileName, string inspectionPlansFolder)
        {
            // The file is written into the plans folder under the unique name chosen earlier.
            this.configurationDataAccess.SaveInspectionPlan(importedConfiguration, Path.Combine(inspectionPlansFolder, uniqueFileName));
        }
    }
}
