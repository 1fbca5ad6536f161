using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AFApplicationCore.Reporting;
using Xunit;

namespace AppCore.Tests
{
    public class ReportingTests
    {
        private class FileSource : IFileSource
        {
            public List<FileData> Files { get; } = new List<FileData>();

            public DateTime CurrentTime => DateTime.Now;

            public IEnumerable<FileData> GetFiles(string path) => Files;

            public void DeleteFiles(IEnumerable<FileData> files) => Files.RemoveAll(files.ToList().Contains);

            public void CreateDirectory(string path) { }

            public void DeleteDirectory(string path) { }

            public void ZipDirectory(string directoryPath, string zipFilePath) { }

            public string GetTempPath() => string.Empty;
        }

        [Fact]
        public void ReportsUnderASizeLimitOf4096MBAreKept()
        {
            var source = new FileSource();
            source.Files.Add(new FileData(new DateTime(2024, 1, 1), 1024, "Report_1.zip"));
            source.Files.Add(new FileData(new DateTime(2024, 1, 2), 1024, "Report_2.zip"));

            new ReportingController("Reports", source, 4096, 10, new IReportAction[0], null).CheckAndCleanReportFolder();

            Assert.Equal(new[] { "Report_1.zip", "Report_2.zip" }, source.Files.Select(f => f.Path));
        }
    }
}
