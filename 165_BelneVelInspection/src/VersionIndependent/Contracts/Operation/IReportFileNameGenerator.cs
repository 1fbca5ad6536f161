/*
 * Builds report file names from a report folder, plan, project or device controller names and a
 * DateTime timestamp. There is one method each for batch reports, run reports and robot info
 * sheets.
 */
using System;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation
{
    public interface IReportFileNameGenerator
    {
        string GenerateBatchReportName(string reportFolderPath, string inspectionPlanName, DateTime timestamp);

        string GenerateRunReportName(string reportFolderPath, string projectName, string inspectionPlanName, DateTime timestamp);

        string GenerateRobotInfoSheetName(string reportFolderPath, string projectName, string deviceControllerName, DateTime timestamp);
    }
}
