/*
 * Supplies CodeGenerationInspectionPlan objects in one of two ways: from an explicit plans
 * directory plus an external folder, or through the parameterless method, which uses default paths
 * chosen by the implementation.
 */
using System.Collections.Generic;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation
{
    public interface ICodeGenerationInspectionPlanProvider
    {
        IEnumerable<CodeGenerationInspectionPlan> GetCodeGenerationInspectionPlans(string inspectionPlansDirectoryPath, string inspectionPlansExternalFolderPath);

        IEnumerable<CodeGenerationInspectionPlan> GetCodeGenerationInspectionPlansByDefaultPaths();
    }
}
