/*
 * Fills a fresh temporary report folder with two 1024-byte zip files and runs the reporting
 * controller's folder check with a limit of 4096 and no report actions. Both files are expected to
 * remain, since their 2048 bytes lie far below that limit. The folder is deleted afterwards, even
 * when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.AFApplicationCore.Reporting;
using Xunit;

namespace AppCore.Tests
{
    public class ReportingTests
    {
        [Fact]
        public void ReportsUnderASizeLimitOf4096MBAreKept()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Reports" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                File.WriteAllBytes(Path.Combine(folder, "Report_1.zip"), new byte[1024]);
                File.WriteAllBytes(Path.Combine(folder, "Report_2.zip"), new byte[1024]);

                new ReportingController(folder, 4096, 10, new IReportAction[0]).CheckAndCleanReportFolder();

                Assert.Equal(new[] { "Report_1.zip", "Report_2.zip" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
