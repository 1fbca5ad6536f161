/*
 * Holds every setting the backup manager service needs as a plain mutable object behind
 * IBackupConfiguration, with no validation in any setter. An instance either starts from defaults,
 * where only the signal interface values, the credentials and the IP address are set explicitly,
 * or is built as a member-by-member copy of another IBackupConfiguration. BackupMode is a
 * combinable BackupType value that BackupTypeExtension tests with Is or IsExact.
 */
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.BackupManagerService.Configuration {
    /// <summary>
    /// implements IBackupConfiguration and holds all available settings which are needed by the backup manager service.
    /// </summary>
    public class BackupConfiguration : IBackupConfiguration {
        /// <summary>
        /// default constructor initializes everything to defaults
        /// </summary>
        public BackupConfiguration() {
            this.SetDefaults();
        }

        /// <summary>
        /// constructor uses values of a passed configuration object as base
        /// </summary>
        /// <param name="source">configuration object passed</param>
        public BackupConfiguration(IBackupConfiguration source) {
            // Copies all twenty-two properties from source and never calls SetDefaults, so a
            // property added to the class stays at its CLR default in copies unless it is also
            // copied here; a null source throws NullReferenceException on this first read.
            this.KopBackupDirectoryPath = source.KopBackupDirectoryPath;
            this.ProjectBackupDirectoryPath = source.ProjectBackupDirectoryPath;
            this.SuppressHistory = source.SuppressHistory;
            this.SuppressOptions = source.SuppressOptions;
            this.SuppressRdcData = source.SuppressRdcData;
            this.HistoryCount = source.HistoryCount;
            this.UseSubDirectoryWithRobotName = source.UseSubDirectoryWithRobotName;
            this.Username = source.Username;
            this.Password = source.Password;
            this.OnlySaveActiveProject = source.OnlySaveActiveProject;
            this.IpAddress = source.IpAddress;
            this.KopFileDirectoryFlag = source.KopFileDirectoryFlag;
            this.ProjectDirectoryBackupPathFlag = source.ProjectDirectoryBackupPathFlag;
            this.SignalInterfaceEnabled = source.SignalInterfaceEnabled;
            this.SignalInterfaceOutputPulseLength = source.SignalInterfaceOutputPulseLength;
            this.OnlyLocally = source.OnlyLocally;
            this.SignalInterfaceWriteLongText = source.SignalInterfaceWriteLongText;
            this.PreparationPath = source.PreparationPath;
            this.CreateDateTimeDirectory = source.CreateDateTimeDirectory;
            this.BackupMode = source.BackupMode;
            this.Silent = source.Silent;
            this.DoActivation = source.DoActivation;
        }

        /// <summary>
        /// No range check is applied anywhere in this class, so any value a caller sets is kept as
        /// is, and a fresh default instance reads 0 here.
        /// </summary>
        public int HistoryCount { get; set; }

        public bool SignalInterfaceWriteLongText { get; set; }

        public string IpAddress { get; set; }

        public string KopBackupDirectoryPath { get; set; }

        public string KopFileDirectoryFlag { get; set; }

        public string PreparationPath { get; set; }

        public bool OnlyLocally { get; set; }

        public bool OnlySaveActiveProject { get; set; }

        public string Password { get; set; }

        public string ProjectBackupDirectoryPath { get; set; }

        public string ProjectDirectoryBackupPathFlag { get; set; }

        public bool SignalInterfaceEnabled { get; set; }

        public int SignalInterfaceOutputPulseLength { get; set; }

        public bool SuppressHistory { get; set; }

        public bool UseSubDirectoryWithRobotName { get; set; }

        public string Username { get; set; }

        public bool SuppressOptions { get; set; }

        public bool SuppressRdcData { get; set; }

        public bool Silent { get; set; }

        public BackupType BackupMode { get; set; }

        public bool CreateDateTimeDirectory { get; set; }

        public bool DoActivation { get; set; }

        /// <summary>
        /// Sets only these five properties; all others keep their CLR defaults, so HistoryCount is
        /// 0, the paths and flag strings are null and every other bool is false.
        /// </summary>
        private void SetDefaults() {
            this.SignalInterfaceEnabled = false;
            this.SignalInterfaceOutputPulseLength = 5000;
            this.SignalInterfaceWriteLongText = false;

            // Both credentials start as empty strings rather than null, which
            // PasswordSecurity.Encrypt and Decrypt hand straight back without running AES.
            this.Username = this.Password = string.Empty;
            this.IpAddress = "localhost";
        }
    }
}
