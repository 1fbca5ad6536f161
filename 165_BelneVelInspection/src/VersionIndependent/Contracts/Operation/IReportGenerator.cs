/*
 * Generates reports from inspection results, and every call takes a DateTime timestamp. The batch
 * report returns a string. Run reports and robot info sheets take a report folder and return
 * nothing; for run reports, a flag selects the plan identifier as the file name.
 */
using System;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation
{
    public interface IReportGenerator
    {
        string GenerateBatchReport(BatchInspectionPlanRunResults results, string inspectionPlanName, DateTime timestamp);

        void GenerateRobotSheet(RobotInfoData robotInfoData, string reportFolderPath, DateTime timestamp);

        void GenerateRunReport(InspectionPlanRunResult runResult, string reportFolderPath, bool usePlanIdentifierAsFileName, DateTime timestamp);
    }
}
