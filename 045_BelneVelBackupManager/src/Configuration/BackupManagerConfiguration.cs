/*
 * Holds the settings a command line can carry, each property tagged with the names and aliases the
 * command-line parser recognizes for it. ParseCommandLineHelper maps the parsed arguments onto a
 * fresh instance, and ConfigurationProvider later turns that instance into an
 * IBackupConfiguration.
 */
using System;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.BackupManagerService.Configuration;

namespace BelneVel.BackupManager.Configuration
{
    /// <summary>
    /// Each value is a single bit, but ParseCommandLineHelper handles exactly one of them, so None
    /// or a combination such as Backup|Restore (0x06) is rejected there.
    /// </summary>
    [Flags]
    public enum ActionType
    {
        None = 0x00,
        DisplayHelp = 0x01,
        Backup = 0x02,
        Restore = 0x04,
        Init = 0x08,
        Setup = 0x80,
    }

    public class BackupManagerConfiguration
    {
        /// <summary>
        /// Defaults are HistoryCount 10 and IpAddress localhost; passing false leaves 0 and null,
        /// which ConfigurationProvider treats as not given, since it copies only a HistoryCount
        /// above 0 and a non-empty IpAddress.
        /// </summary>
        public BackupManagerConfiguration(bool initDefaultValues = true)
        {
            if(initDefaultValues)
            {
                HistoryCount = 10;
                IpAddress = "localhost";
            }
        }

        [Argument("KrcAdmin", "ka")]
        public string KrcAdmin { get; set; }

        [Argument("KrcPassword", "kpw")]
        public string KrcPassword { get; set; }

        [Argument(TrimQuotation = true)]
        public string DefaultLogPath { get; set; }

        [Argument(TrimQuotation = true, Aliases = new[] { "lp" })]
        public string LogPath { get; set; }

        [Argument("Password", "pw")]
        public string Password { get; set; }

        [Argument(Aliases = new[] { "u" })]
        public string User { get; set; }

        /// <summary>
        /// These four command names select the BackupType value, and ConfigurationProvider passes
        /// it on only for the Backup action.
        /// </summary>
        [Command("Auto", new[] { "ba" }, Optional = true)]
        [Command("Prepare", "bp")]
        [Command("Commit", "bc")]
        [Command("Cleanup", "bd")]
        public BackupType BackupMode { get; set; }

        [Option("sh")]
        public bool SuppressHistory { get; set; }

        [Option("ao")]
        public bool OnlySaveActiveProject { get; set; }

        [Option("so")]
        public bool SuppressOptions { get; set; }

        [Option("sr")]
        public bool SuppressRdcData { get; set; }

        [Argument(TrimQuotation = true, Aliases = new[] { "pd" })]
        public string ProjectBackupDirectory { get; set; }

        [Argument(TrimQuotation = true, Aliases = new[] { "kd" })]
        public string KopFileStorageDirectory { get; set; }

        [Argument(Aliases = new[] { "IPAddress", "ip" })]
        public string IpAddress { get; set; }

        [Option("silent", "s")]
        public bool Silent { get; set; }

        [Option("us")]
        public bool LoadSettingsFile { get; set; }

        [Option("CreateDateTimeDirectory", "cd")]
        public bool CreateDateTimeDirectory { get; set; }

        [Argument(Aliases = new[] { "hc" })]
        public int HistoryCount { get; set; }

        [Option("DoActivation", "da")]
        public bool DoActivation { get; set; }

        /// <summary>
        /// Command names match ActionType members and have short switches such as -B or -h; the
        /// chosen value decides which parameters ParseCommandLineHelper allows.
        /// </summary>
        [Command("Backup", "B")]
        [Command("Init", "I")]
        [Command("Restore", "R")]
        [Command("DisplayHelp", "h", "Help", "?")]
        [Command("Setup", "S")]
        public ActionType ActionType { get; set; }

        [Option("w", "wait")]
        public bool WaitForKey { get; set; }
    }
}
