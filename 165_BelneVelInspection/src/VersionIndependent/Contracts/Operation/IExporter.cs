/*
 * Exports inspection plans out of the plans folder. A single plan goes to a full destination file
 * path and returns a string, while a group of plans goes into a destination folder and returns a
 * sequence of strings. A flag controls whether existing files are renamed. Helpers build a plan's
 * default export file name and list which of the given names already exist in a destination
 * folder.
 */
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation
{
    public interface IExporter
    {
        void CreateDirectoryIfNotExists(string destinationFolder);

        string ExportInspectionPlan(InspectionPlan inspectionPlan, string inspectionPlansFolder, string destinationFileFullPath, bool renameExistingFile);

        IEnumerable<string> ExportInspectionPlans(IEnumerable<InspectionPlan> inspectionPlans, string inspectionPlansFolder, string destinationFolder, bool renameExistingFile);

        string GetDefaultInspectionPlanExportFileName(string inspectionPlanName);

        IEnumerable<string> GetExistingFiles(IEnumerable<string> names, string destinationFolder);
    }
}
