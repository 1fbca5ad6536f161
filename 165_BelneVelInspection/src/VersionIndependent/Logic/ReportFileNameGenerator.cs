namespace BelneVel.Inspection.VersionIndependent.Logic
{
    using System;
    using System.IO;
    using System.Linq;
    using CoreUtil.IO.FileSystemAccessFeatures;
    using Contracts.Operation;
    using JetBrains.Annotations;

    /// <summary>
    /// Generates names for report files.
    /// </summary>
    public class ReportFileNameGenerator : IReportFileNameGenerator
    {
        /// <summary>
        /// The lock is static, so every instance in the process is serialized; the check for free
        /// names and the reservation of files happen as one step.
        /// </summary>
        private static readonly object LockObject = new object();
        private readonly IFileCreationFileSystemAccess fileSystemAccess;
        private readonly INameSuffixEnumerator nameSuffixEnumerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportFileNameGenerator"/> class.
        /// </summary>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="nameSuffixEnumerator">The name suffix enumerator.</param>
        public ReportFileNameGenerator([NotNull] IFileCreationFileSystemAccess fileSystemAccess, [NotNull] INameSuffixEnumerator nameSuffixEnumerator)
        {
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.nameSuffixEnumerator = nameSuffixEnumerator ?? throw new ArgumentNullException(nameof(nameSuffixEnumerator));
        }

        /// <summary>
        /// Generates a name for a new run report.
        /// </summary>
        /// <param name="reportFolderPath">The report folder path.</param>
        /// <param name="projectName">The project name.</param>
        /// <param name="inspectionPlanName">The inspection plan name.</param>
        /// <param name="timestamp">The creation timestamp of the report.</param>
        /// <returns>An unused file name for a new report of the parameters.</returns>
        public string GenerateRunReportName([NotNull] string reportFolderPath, [NotNull] string projectName, [NotNull] string inspectionPlanName, DateTime timestamp)
        {
            if (string.IsNullOrWhiteSpace(reportFolderPath))
            {
                throw new ArgumentNullException(nameof(reportFolderPath));
            }

            if (string.IsNullOrWhiteSpace(projectName))
            {
                throw new ArgumentNullException(nameof(projectName));
            }

            if (string.IsNullOrWhiteSpace(inspectionPlanName))
            {
                throw new ArgumentNullException(nameof(inspectionPlanName));
            }

            // Example: "Proj", "Plan" and 2024-01-02 03:04:05 give
            // "Proj_Plan_20240102-030405_Result"; names made in the same second would collide
            // without the suffix step.
            string reportName = $"{projectName}_{inspectionPlanName}_{timestamp:yyyyMMdd-HHmmss}_Result";

            reportName = this.GenerateReportName(reportFolderPath, reportName, ".html", ".xml");

            return reportName;
        }

        /// <summary>
        /// Generates a name for a new batch report.
        /// </summary>
        /// <param name="reportFolderPath">The report folder path.</param>
        /// <param name="inspectionPlanName">The inspection plan name.</param>
        /// <param name="timestamp">The creation timestamp of the report.</param>
        /// <returns>An unused file name for a new batch report of the parameters.</returns>
        public string GenerateBatchReportName([NotNull] string reportFolderPath, [NotNull] string inspectionPlanName, DateTime timestamp)
        {
            if (string.IsNullOrWhiteSpace(reportFolderPath))
            {
                throw new ArgumentNullException(nameof(reportFolderPath));
            }

            if (string.IsNullOrWhiteSpace(inspectionPlanName))
            {
                throw new ArgumentNullException(nameof(inspectionPlanName));
            }

            // Batch names start with an underscore and include no project name.
            string reportName = $"_{inspectionPlanName}_{timestamp:yyyyMMdd-HHmmss}";

            reportName = this.GenerateReportName(reportFolderPath, reportName, ".html", ".xml");

            return reportName;
        }

        /// <summary>
        /// Generates a name for a new robot info sheet.
        /// </summary>
        /// <param name="reportFolderPath">The report folder path.</param>
        /// <param name="projectName">The project name.</param>
        /// <param name="deviceControllerName">The device controller name.</param>
        /// <param name="timestamp">The creation timestamp of the report.</param>
        /// <returns>An unused file name for a robot info sheet of the parameters.</returns>
        public string GenerateRobotInfoSheetName([NotNull] string reportFolderPath, [NotNull] string projectName, [NotNull] string deviceControllerName, DateTime timestamp)
        {
            if (string.IsNullOrWhiteSpace(reportFolderPath))
            {
                throw new ArgumentNullException(nameof(reportFolderPath));
            }

            if (string.IsNullOrWhiteSpace(projectName))
            {
                throw new ArgumentNullException(nameof(projectName));
            }

            if (string.IsNullOrWhiteSpace(deviceControllerName))
            {
                throw new ArgumentNullException(nameof(deviceControllerName));
            }

            string reportName = $"{projectName}_{deviceControllerName}_{timestamp:yyyyMMdd-HHmmss}_RobotInfoSheet";

            reportName = this.GenerateReportName(reportFolderPath, reportName, ".xps", ".xml");

            return reportName;
        }

        private string GenerateReportName(string reportFolderPath, string reportName, string reportFileExtension, string dataModelFileExtension)
        {
            lock (LockObject)
            {
                // Create the directory if it doesn't exist yet.
                if (!this.fileSystemAccess.DirectoryExists(reportFolderPath))
                {
                    this.fileSystemAccess.CreateDirectory(reportFolderPath);
                }

                // The names are compared without extension against the base name, and case is
                // ignored.
                var existingReportFileNames = this.fileSystemAccess.GetFileNamesFromDirectory(reportFolderPath, true).ToList();

                if (existingReportFileNames.Any(x => string.Equals(x, reportName, StringComparison.OrdinalIgnoreCase)))
                {
                    // On a collision a suffixed name is chosen that does not clash with the
                    // existing names.
                    reportName = this.nameSuffixEnumerator.GetNextValidEnumeratedName(reportName, existingReportFileNames);
                }

                string reportFileName = reportName + reportFileExtension;
                string dataModelFileName = reportName + dataModelFileExtension;
                string reportFilePath = Path.Combine(reportFolderPath, reportFileName);
                string dataModelFilePath = Path.Combine(reportFolderPath, dataModelFileName);

                // Create both to allow another run within the same second.
                using (this.fileSystemAccess.OpenFile(reportFilePath, FileMode.Create))
                {
                }

                // The data model file is reserved under the same base name as the report, so the
                // two files always share a name; FileMode.Create truncates any existing file.
                using (this.fileSystemAccess.OpenFile(dataModelFilePath, FileMode.Create))
                {
                }

                // Only the base name without extension is returned; callers add the extensions
                // themselves.
                return reportName;
            }
        }
    }
}
