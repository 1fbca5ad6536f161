/*
 * Starts ParallelBackup.exe under Mono twice in one test. The first run installs the
 * prerequisites; the second uses a one-line CSV and a backup manager path to a file that is never
 * created, so it stops at that check with exit code 1. Each process gets the temporary folder as
 * working directory, home and registry root, and Dispose deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Backup.Tests
{
    /// <summary>
    /// ParallelBackup.exe started as a process, with Mono's registry in a temporary folder.
    /// </summary>
    public class ParallelBackupProgramTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ParallelBackupProgramTests" + Guid.NewGuid().ToString("N"));

        public ParallelBackupProgramTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// installPrerequisites writes the strong name keys of both tokens; the CSV run then gets past the check to its
        /// setup run of the BackupManager and reports on the console that the BackupManager is missing (FileNotFound).
        /// </summary>
        [Fact]
        public void InstalledPrerequisitesLetTheCsvRunReachTheBackupManager()
        {
            Assert.Equal(0, this.Run("installPrerequisites", out _));
            // Here the verification key lies directly under software\microsoft, and each token is
            // a subfolder of it.
            var verification = Path.Combine(this.folder, "registry", "LocalMachine", "software", "microsoft", "strongname", "verification");
            Assert.True(Directory.Exists(Path.Combine(verification, "*,55558f70c9068f5b")));
            Assert.True(Directory.Exists(Path.Combine(verification, "*,3d67ed1f87d44c89")));

            var csv = Path.Combine(this.folder, "controllers.csv");
            // A single line holding only an address; the column is chosen by index 0 in the
            // arguments below.
            File.WriteAllText(csv, "127.0.0.1\n");
            var backupManager = Path.Combine(this.folder, "BackupManager", "BackupManager.exe");
            // All paths point into the temporary folder, and BackupManagerFile names a file that
            // does not exist.
            int exitCode = this.Run($"\"CsvFile={csv}\" IpAddressColumnIndex=0 \"KopPath={this.folder}\" \"ProjectPath={this.folder}\" \"LogPath={this.folder}\" \"BackupManagerFile={backupManager}\"", out string output);

            Assert.Contains($"The BackupManager executable \"{backupManager}\" does not exist! Please check commandline arguments.", output);
            Assert.Equal(1, exitCode);
        }

        /// <summary>
        /// Runs the program and returns its exit code. Standard output is read to the end before
        /// waiting, so a full pipe cannot stall the child within the two-minute limit.
        /// </summary>
        private int Run(string arguments, out string output)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ParallelBackup.exe");
            var startInfo = new ProcessStartInfo("mono", $"\"{exe}\" {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = this.folder,
            };
            startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(this.folder, "registry");
            startInfo.EnvironmentVariables["HOME"] = this.folder;
            using (var process = Process.Start(startInfo))
            {
                output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000));
                return process.ExitCode;
            }
        }
    }
}
