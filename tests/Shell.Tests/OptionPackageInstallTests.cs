using System;
using System.IO;
using System.Linq;
using BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions;
using BelneVel.CoreUtil.IO.Compression.Zip;
using Xunit;

namespace Shell.Tests
{
    public class OptionPackageInstallTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "OptionInstall" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Installing the trace files of an option package whose archive stores its files without separate folder
        /// entries, as archives commonly do: every file of the Trace folder lands in TraceConfigurations.
        /// </summary>
        [Fact]
        public void TraceFilesOfAnArchiveWithoutFolderEntriesAreAllInstalled()
        {
            var zipFile = new ZipFile();
            zipFile.AddEntry("Trace/Axis.xml", "<Trace />");
            zipFile.AddEntry("Trace/Tool.xml", "<Trace />");

            new TraceFileInstaller().Install(zipFile, this.folder, null);

            Assert.Equal(
                new[] { "Axis.xml", "Tool.xml" },
                Directory.GetFiles(Path.Combine(this.folder, "TraceConfigurations")).Select(Path.GetFileName).OrderBy(x => x));
        }
    }
}
