using System;
using System.Collections.Generic;
using System.Linq;
using IO = System.IO;

namespace BelneVel.AFApplicationCore.Reporting
{
    /// <summary>
    /// Stellt Möglichkeiten zur Reportzusammenstellung einer Anwendung zur Verfügung.
    /// 
    /// Alle Reports werden unter temp-Verzeichnis zusammengetragen, dort dann
    /// gezipt und im passenden Reportverzeichnis abgelegt.
    /// Die Reports müssen maßig sein, sodass die alle in den temp-Ordner passen.
    /// 
    /// <para>
    /// See <see cref="DiskFileSource"/>.
    /// </para>
    /// 
    /// <para>
    /// See <see cref="IReportAction"/>.
    /// </para>
    /// </summary>
    public class ReportingController
    {
        private const int factorMB = 1024 * 1024;
        private readonly int countKeepLimit;
        private readonly int totalSizeKeepLimit;
        private readonly string reportFolder;
        private readonly IFileSource fileSource;
        private readonly IReportLog reportLog;
        private readonly IEnumerable<IReportAction> reportActions;


        public ReportingController(string reportFolder, int totalSizeKeepLimit, int countKeepLimit, IEnumerable<IReportAction> reportActions)
            : this(reportFolder, new DiskFileSource(), totalSizeKeepLimit, countKeepLimit, reportActions, new ReportLog())
        {
        }

        public ReportingController(string reportFolder, IFileSource fileSource, int totalSizeKeepLimit, int countKeepLimit, IEnumerable<IReportAction> reportActions, IReportLog reportLog)
        {
            this.reportFolder = reportFolder;
            this.fileSource = fileSource;
            // Stored in MB; converted to bytes (300 gives 314,572,800) as long where compared.
            this.totalSizeKeepLimit = totalSizeKeepLimit;
            this.countKeepLimit = countKeepLimit;
            this.reportActions = reportActions;
            this.reportLog = reportLog;
        }

        public string ReportFolder
        {
            get { return reportFolder; }
        }

        public int TotalSizeKeepLimit
        {
            get { return totalSizeKeepLimit; }
        }

        public int CountKeepLimit
        {
            get { return countKeepLimit; }
        }

        /// <summary>
        /// Prüft den Ordner Reports, bei Überlauf nach Größe und auch nach Anzahl.
        /// Ältere Reports Files werden ggfs. gelöscht.
        /// </summary>
        public void CheckAndCleanReportFolder()
        {
            List<FileData> files = fileSource.GetFiles(reportFolder).OrderBy(info => info.CreationTime).ToList();

            long size = files.Sum(x => x.Size);
            long totalSizeKeepLimitBytes = (long)totalSizeKeepLimit * factorMB;
            // Oldest first: files are picked for deletion while the remaining total still exceeds
            // the limit; e.g. limit 300 MB, files 200, 150, 100 MB: only the 200 MB file goes.
            List<FileData> longerKeep = files.Where(file => size > totalSizeKeepLimitBytes && !((size -= file.Size) < 0)).ToList();
            IEnumerable<FileData> remaining = files.Except(longerKeep);
            int count = remaining.Count();

            // From what remains, the oldest are deleted until at most countKeepLimit are left;
            // e.g. 12 files, limit 10: the two oldest go.
            List<FileData> olderKeep = remaining.Where(file => count > countKeepLimit && count-- >= 0).ToList();

            fileSource.DeleteFiles(longerKeep.Union(olderKeep).ToList());
        }

        /// <summary>
        /// Creates a report and stores it in the report folder.
        /// </summary>
        public void CreateReport()
        {
            DateTime dateTime = fileSource.CurrentTime;
            // The name holds the fixed values 1 and 0 and the time to the second; two reports in
            // one second share a folder and zip name.
            string name = string.Format("Report_{0}_{1}_{2:d2}.{3:d2}.{4}_{5:d2}-{6:d2}-{7:d2}", 1, 0, dateTime.Day, dateTime.Month, dateTime.Year, dateTime.Hour, dateTime.Minute, dateTime.Second);
            string reportTempFolder = System.IO.Path.Combine(fileSource.GetTempPath(), name);
            fileSource.CreateDirectory(reportTempFolder);
            try
            {
                // The log sits inside the temp folder, so it ends up in the zip.
                reportLog.Path = System.IO.Path.Combine(reportTempFolder, string.Format("{0}.log", System.IO.Path.GetFileName(reportTempFolder)));

                foreach (IReportAction reportAction in reportActions)
                {
                    reportAction.CreateItem(reportTempFolder, reportLog);
                }


                string zipFile = System.IO.Path.Combine(reportFolder, string.Format("{0}.zip", System.IO.Path.GetFileName(reportTempFolder)));
                fileSource.ZipDirectory(reportTempFolder, zipFile);
            }
            finally
            {
                // The temp folder is always removed, even when an action or zipping fails.
                fileSource.DeleteDirectory(reportTempFolder);
            }
        }

        private class ReportLog : IReportLog
        {
            public string Path { get; set; }

            public void Write(string text)
            {
                // Appends, so every action writes to the same log file.
                IO.File.AppendAllText(Path, text);
            }
        }
    }
}
