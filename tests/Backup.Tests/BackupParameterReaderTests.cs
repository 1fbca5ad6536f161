/*
 * Tests the backup parameter reader in two steps: the command line is parsed into a parameter
 * object, then CSV text is parsed into jobs against it. The cases cover quoting, header detection
 * and rejected column settings.
 */
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.ParallelBackup;
using Xunit;

namespace Backup.Tests
{
    public class BackupParameterReaderTests
    {
        [Fact]
        public void CsvRowsWithValidAddressBecomeJobs()
        {
            var parameter = BackupParameterReader.ParseCommandLine(new[] { "CsvFile=jobs.csv", "ipName=IP", "kopName=Kop", "ProjectPath=/projects" });
            // Semicolon-separated with a header row. A quoted name may contain the separator,
            // doubled quotes inside a quoted field become one quote, the row with 'no address' is
            // dropped, and the trailing blank lines give no job.
            var csv = "Name;IP;Kop\n\"Robot; 1\";127.0.0.1;\"/kop/\"\"a\"\"\"\nRobot 2;no address;/kop/b\n\n";

            var jobs = BackupParameterReader.ParseBackupParameter(new StringReader(csv), parameter).ToList();

            Assert.True(parameter.HasHeader);
            var job = Assert.Single(jobs);
            Assert.Equal("127.0.0.1", job.IPAddress);
            Assert.Equal("/kop/\"a\"", job.KopPath);
            Assert.Equal("/projects", job.ProjectPath);
            Assert.Equal("job@127.0.0.1", job.JobId);
        }

        [Fact]
        public void UnknownColumnNameIsInvalidData()
        {
            // ipName=Address names a column that the header 'IP' does not have. ToList enumerates
            // the result so that any deferred parsing runs inside the assertion.
            var parameter = BackupParameterReader.ParseCommandLine(new[] { "CsvFile=jobs.csv", "ipName=Address", "KopPath=/kop", "ProjectPath=/projects" });

            Assert.Throws<InvalidDataException>(() => BackupParameterReader.ParseBackupParameter(new StringReader("IP\n127.0.0.1\n"), parameter).ToList());
        }

        [Fact]
        public void ColumnIndexAndNameTogetherAreRejected()
        {
            // Choosing the IP column both by name and by index is already refused when the command
            // line is parsed.
            Assert.Throws<CommandLineArgumentException>(() => BackupParameterReader.ParseCommandLine(new[] { "CsvFile=jobs.csv", "IpAddressColumnName=IP", "IpAddressColumnIndex=0" }));
        }
    }
}
