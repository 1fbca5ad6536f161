using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneVel.BackupManager.Implementation;
using BelneVel.BackupManagerService.Implementation;
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.IO;
using Xunit;

namespace Backup.Tests
{
    /// <summary>
    /// BackupManager.exe (045) and its BackupManagerService (103).
    /// </summary>
    public class BackupManagerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "BackupManagerTests" + Guid.NewGuid().ToString("N"));

        public BackupManagerTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The program started with -h prints its usage with the backup, restore and init commands.
        /// </summary>
        [Fact]
        public void HelpListsTheCommands()
        {
            string output = this.Run("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackupManager.exe")}\" -h", null);

            Assert.Contains("Usage:", output);
            Assert.Contains(" -B      Backup a Project", output);
            Assert.Contains(" -R      Restores a Project", output);
            Assert.Contains(" -I      Save the give parameters", output);
        }

        /// <summary>
        /// ParallelBackup's CSV run (named columns) starts one BackupManager.exe per row and writes each job's end
        /// into its protocol log. Each job stops at its first controller request: Mono's NetTcpBinding has no
        /// ReliableSession object, so the online facades' binding set-up (060 ProxyFactory) throws.
        /// </summary>
        [Fact]
        public void CsvRunStartsTheBackupManagerForEachRow()
        {
            var registry = Path.Combine(this.folder, "registry");
            var parallelBackup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ParallelBackup.exe");
            this.Run("mono", $"\"{parallelBackup}\" installPrerequisites", registry);
            var csv = Path.Combine(this.folder, "list.csv");
            File.WriteAllText(csv, "IP;Job\n127.0.0.1;J1\n127.0.0.2;J2\n");
            var backupManager = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackupManager.exe");

            string output = this.Run("mono", $"\"{parallelBackup}\" \"CsvFile={csv}\" IpAddressColumnName=IP JobIDColumnName=Job \"KopPath={this.folder}\" \"ProjectPath={this.folder}\" \"LogPath={this.folder}\" \"BackupManagerFile={backupManager}\"", registry);

            Assert.Contains("J1: started.", output);
            Assert.Contains("J2: started.", output);
            Assert.Contains("ProxyFactory`1[T].CreateTcpBinding", output);
            var protocol = File.ReadAllText(Path.Combine(this.folder, "ParallelBackupProtocol.log"));
            Assert.Contains("J1: completed after", protocol);
            Assert.Contains("J2: completed after", protocol);
            Assert.Contains("End 2 jobs", protocol);
        }

        /// <summary>
        /// Off a controller (installation type unknown) the restore command is refused while the arguments are read.
        /// </summary>
        [Fact]
        public void RestoreIsRefusedOffAController()
        {
            var exception = Assert.Throws<CommandLineArgumentException>(
                () => ParseCommandLineHelper.ParseCommandLine(new[] { "-R" }, new Environment(KRCInstallationType.Unknown)));

            Assert.Equal("Restore just runs on controller.", exception.Message);
        }

        /// <summary>
        /// A backup commit keeps the previous backup in a date-time history folder, drops the oldest history folder
        /// beyond the history count and puts the new files into the backup folder.
        /// </summary>
        [Fact]
        public void CommitKeepsThePreviousBackupAsHistory()
        {
            var backupFolder = Directory.CreateDirectory(Path.Combine(this.folder, "Robot1"));
            File.WriteAllText(Path.Combine(backupFolder.FullName, "Project1.wvs"), "old");
            File.SetLastWriteTime(Path.Combine(backupFolder.FullName, "Project1.wvs"), new DateTime(2026, 1, 2, 3, 4, 5));
            Directory.CreateDirectory(Path.Combine(backupFolder.FullName, "2025-01-01_00-00-00"));
            Directory.CreateDirectory(Path.Combine(backupFolder.FullName, "2025-06-01_00-00-00"));
            var history = new HistoryLogic(backupFolder.FullName, 2, RestorePointHelper.GetLatestBackupFiles(backupFolder),
                RestorePointHelper.GetRestorePointDirectories(backupFolder), new FileSystemAccess())
            {
                PreparationPath = Directory.CreateDirectory(Path.Combine(this.folder, "prepared")).FullName
            };
            File.WriteAllText(Path.Combine(history.PreparationPath, "Project1.wvs"), "new");

            history.StoreHistory();
            Assert.Equal(backupFolder.FullName, history.Commit());

            Assert.Equal("new", File.ReadAllText(Path.Combine(backupFolder.FullName, "Project1.wvs")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(backupFolder.FullName, "2026-01-02_03-04-05", "Project1.wvs")));
            Assert.Equal(new[] { "2025-06-01_00-00-00", "2026-01-02_03-04-05" },
                backupFolder.GetDirectories().Select(d => d.Name).OrderBy(n => n));
        }

        /// <summary>
        /// A prepared file that cannot be moved into the backup folder (its name is taken there by a folder) fails the
        /// commit, and the cleanup afterwards keeps it in the preparation folder.
        /// </summary>
        [Fact]
        public void AFileThatCannotBeCommittedIsKept()
        {
            var backupFolder = Directory.CreateDirectory(Path.Combine(this.folder, "Robot1"));
            Directory.CreateDirectory(Path.Combine(backupFolder.FullName, "Project1.wvs"));
            var history = new HistoryLogic(backupFolder.FullName, 2, RestorePointHelper.GetLatestBackupFiles(backupFolder),
                RestorePointHelper.GetRestorePointDirectories(backupFolder), new FileSystemAccess())
            {
                PreparationPath = Directory.CreateDirectory(Path.Combine(this.folder, "prepared")).FullName
            };
            File.WriteAllText(Path.Combine(history.PreparationPath, "Project1.wvs"), "new");

            Assert.Null(history.Commit());
            history.Cleanup();

            Assert.Equal("new", File.ReadAllText(Path.Combine(history.PreparationPath, "Project1.wvs")));
        }

        private string Run(string fileName, string arguments, string registry)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = this.folder,
            };
            startInfo.EnvironmentVariables["HOME"] = this.folder;
            if (registry != null)
            {
                startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            }

            using (var process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(300000));
                return output;
            }
        }

        private sealed class Environment : IApplicationEnvironment
        {
            public Environment(KRCInstallationType installationType)
            {
                this.InstallationType = installationType;
            }

            public KRCInstallationType InstallationType { get; }

            public string KRCDirectory => string.Empty;

            public bool IsKRCDirectoryTreeValid => false;

            public string KrcSystemConfigDirectory => string.Empty;

            public string KrcUserConfigDirectory => string.Empty;

            public string TechPackageDirectory => string.Empty;

            public string KRCSoftwareVersion => string.Empty;

            public string GetVersionInfo(VersionInfoElement element) => string.Empty;
        }
    }
}
