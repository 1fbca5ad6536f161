using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;

namespace BelneVel.AFApplicationCore.Reporting
{
    /// <summary>
    /// Verwaltet Reporting in BelneVel GmbH.
    /// </summary>
    public class ProductReporting
    {
        private const string reportsFolder = "Reports";

        /// <summary>
        /// Erstellt eine neue Instanz des <see cref="ProductReporting"/>-Klasse
        /// für die Verwaltung von Reporting in BelneVel GmbH.
        /// </summary>
        /// <param name="reportsRootDir">The reports root dir.</param>
        /// <param name="filesToCopy">The files to copy.</param>
        public ProductReporting(string reportsRootDir, IEnumerable<string> filesToCopy)
            : this(reportsRootDir, new List<IReportAction> { new ScreenshotAction(), new SaveFileAction(filesToCopy) })
        {
        }

        /// <summary>
        /// Erstellt eine neue Instanz des <see cref="ProductReporting" />-Klasse
        /// für die Verwaltung von Reporting in BelneVel GmbH.
        /// </summary>
        /// <param name="reportsRootDir">The reports root dir.</param>
        /// <param name="actions">The actions.</param>
        public ProductReporting(string reportsRootDir, IEnumerable<IReportAction> actions)
        {
            // Reports always live in a "Reports" subfolder of the given root.
            rootDir = Path.Combine(reportsRootDir, reportsFolder);
            reportActions = actions;
            // The controller reads maximumReports now; the MaximumReports setter rebuilds it
            // with the new value. 300 is the size limit in MB.
            reportingController = new ReportingController(rootDir,
                                                          300,
                                                          maximumReports,
                                                          actions
                                      );
        }

        /// <summary>
        /// Die maximale Anzahl von Reports.
        /// </summary>
        public int MaximumReports
        {
            get { return maximumReports; }
            set
            {
                // Zero or less would delete every report, so it is rejected.
                if (value <= 0) {
                    throw new ArgumentOutOfRangeException("At least one report must remain");
                }
                maximumReports = value;
                reportingController = new ReportingController(rootDir, 300, maximumReports, reportActions);
            }
        }

        /// <summary>
        /// Der Report-Controller.
        /// </summary>
        public ReportingController ReportingController
        {
            get { return reportingController; }
        }

        /// <summary>
        /// Erstellt einen neuen Report.
        /// </summary>
        public void CreateReport()
        {
            // Creates the folder first because zipping into a missing folder would fail.
            new DirectoryInfo(reportingController.ReportFolder).Create();  // Reports/ erstellen, falls nicht vorhanden

            reportingController.CreateReport();
            // Cleanup runs after creation, so the new report is counted and can only be removed if
            // it alone breaks a limit.
            reportingController.CheckAndCleanReportFolder();
        }

        private ReportingController reportingController;
        private readonly IEnumerable<IReportAction> reportActions;
        private readonly string rootDir;
        private int maximumReports = 10;
    }
}
