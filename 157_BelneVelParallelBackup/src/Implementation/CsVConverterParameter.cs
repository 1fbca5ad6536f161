/*
 * Holds the settings for a run that converts a CSV file, filled from command-line arguments and
 * options through the attributes on each property. Each needed column (IP address, Kop path,
 * project path, job ID, user, password, KrcAdmin, KrcPassword) has both an index property and a
 * name property, and several also have a direct value such as User or KopPath. The constructor
 * sets the defaults that hold when an argument is absent, and properties it skips keep their type
 * default.
 */
using BelneVel.CoreUtil.CommandLineArguments;

namespace BelneVel.ParallelBackup.Implementation
{
    public class CsVConverterParameter
    {
        #region Init

        /// <summary>
        /// Sets the defaults that apply unless an argument replaces them: five parallel jobs and
        /// ten history entries. Every column index starts at -1, which cannot be a real column and
        /// so stays distinct from index 0, the first column.
        /// </summary>
        public CsVConverterParameter()
        {
            MaxJobs = 5;
            HistoryCount = 10;
            IpAddressColumnIndex = -1;
            KopPathColumnIndex = -1;
            ProjectPathColumnIndex = -1;
            JobIDColumnIndex = -1;
            UserColumnIndex = -1;
            PasswordColumnIndex = -1;
            KrcAdminColumnIndex = -1;
            KrcPasswordColumnIndex = -1;
        }

        #endregion Init

        #region Properties

        [Argument(Aliases = new[] { "bm" }, Required = false, TrimQuotation = true)]
        public string BackupManagerFile { get; set; }

        /// <summary>
        /// This is the only argument marked Required. It also answers to the aliases CSV and csv.
        /// </summary>
        [Argument(Aliases = new[] { "CSV", "csv" }, Required = true, TrimQuotation = true)]
        public string CsvFile { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays '\0' when no delimiter is given.
        /// </summary>
        [Argument(Required = false, TrimQuotation = true)]
        public char Delimiter { get; set;}

        [Option("HasHeader", "header")]
        public bool HasHeader { get; set; }

        [Option(Aliases = new[] { "h", "?" })]
        public bool Help { get; set; }

        /// <summary>
        /// Gets or sets the number of history entries to add to the backup file.
        /// </summary>
        [Argument(Required = false)]
        public int HistoryCount { get; set; }

        /// <summary>
        /// Stays -1 unless given, and sits beside IpAddressColumnName for the same column. There is
        /// no direct IP address value, unlike user or password.
        /// </summary>
        [Argument(Aliases = new[] { "ipIndex", "ii" }, Required = false, TrimQuotation = true)]
        public int IpAddressColumnIndex { get; set; }

        [Argument(Aliases = new[] { "ipName", "in" }, Required = false)]
        public string IpAddressColumnName { get; set; }

        [Argument(Aliases = new[] { "jobIndex", "ji" }, Required = false, TrimQuotation = true)]
        public int JobIDColumnIndex { get; set; }

        [Argument(Aliases = new[] { "jobName", "jn" }, Required = false)]
        public string JobIDColumnName { get; set; }

        /// <summary>
        /// Gives a value directly, while KopPathColumnIndex and KopPathColumnName refer to a CSV
        /// column for the same data.
        /// </summary>
        [Argument(Aliases = new[] { "kopPath", "kp" }, Required = false, TrimQuotation = true)]
        public string KopPath { get; set; }

        [Argument(Aliases = new[] { "kopIndex", "ki" }, Required = false, TrimQuotation = true)]
        public int KopPathColumnIndex { get; set; }

        [Argument(Aliases = new[] { "kopName", "kn" }, Required = false, TrimQuotation = true)]
        public string KopPathColumnName { get; set; }

        [Argument(Aliases = new[] { "ka" }, Required = false)]
        public string KrcAdmin { get; set; }

        [Argument(Aliases = new[] { "kaIndex", "kai" }, Required = false, TrimQuotation = true)]
        public int KrcAdminColumnIndex { get; set; }

        [Argument(Aliases = new[] { "kaName", "kan" }, Required = false)]
        public string KrcAdminColumnName { get; set; }

        [Argument(Aliases = new[] { "kpwd" }, Required = false)]
        public string KrcPassword { get; set; }

        [Argument(Aliases = new[] { "kpwdIndex", "kpwdi" }, Required = false, TrimQuotation = true)]
        public int KrcPasswordColumnIndex { get; set; }

        [Argument(Aliases = new[] { "kpwdName", "kpwdn" }, Required = false)]
        public string KrcPasswordColumnName { get; set; }

        /// <summary>
        /// Unlike most arguments here, this one has no aliases and no Required setting.
        /// </summary>
        [Argument(TrimQuotation = true)]
        public string LogPath { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="BackupRestore"/> instances to start in parallel.
        /// </summary>
        [Argument]
        public int MaxJobs { get; set; }

        /// <summary>
        /// Gets or sets the minimum delay between two new <see cref="BackupRestore"/> instances.
        /// </summary>
        [Argument]
        public int MinimumDelay { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BackupRestore"/> instances should to only save the active project.
        /// </summary>
        [Option(Aliases = new[] { "ao" })]
        public bool OnlySaveActiveProject { get; set; }

        /// <summary>
        /// Gets or sets the password to use..
        /// </summary>
        [Argument(Aliases = new[] { "password", "pwd" }, Required = false)]
        public string Password { get; set; }

        /// <summary>
        /// Stays -1 unless given. The name form below and the direct Password value cover the same
        /// data.
        /// </summary>
        [Argument(Aliases = new[] { "pwdIndex", "pwdi" }, Required = false, TrimQuotation = true)]
        public int PasswordColumnIndex { get; set; }

        [Argument(Aliases = new[] { "pwdName", "pwdn" }, Required = false)]
        public string PasswordColumnName { get; set; }

        /// <summary>
        /// Gives a value directly, like KopPath, next to the index and name forms for the project
        /// column.
        /// </summary>
        [Argument(Aliases = new[] { "projectPath", "pp" }, Required = false, TrimQuotation = true)]
        public string ProjectPath { get; set; }

        [Argument(Aliases = new[] { "projectIndex", "pi" }, Required = false, TrimQuotation = true)]
        public int ProjectPathColumnIndex { get; set; }

        [Argument(Aliases = new[] { "projectName", "pn" }, Required = false, TrimQuotation = true)]
        public string ProjectPathColumnName { get; set; }

        /// <summary>
        /// The constructor does not set this, so it is 0 when omitted. MinimumDelay is also 0 when
        /// omitted.
        /// </summary>
        [Argument]
        public int RetryCount { get; set; }

        /// <summary>
        /// This and the next two options are false unless their flag or alias (sh, so, sr) appears.
        /// </summary>
        [Option(Aliases = new[] { "sh" })]
        public bool SuppressHistory { get; set; }

        [Option(Aliases = new[] { "so" })]
        public bool SuppressOptions { get; set; }

        [Option(Aliases = new[] { "sr" })]
        public bool SuppressRdcData { get; set; }

        [Argument(Aliases = new[] { "user", "usr" }, Required = false)]
        public string User { get; set; }

        /// <summary>
        /// Stays -1 unless given, like every column index set in the constructor.
        /// </summary>
        [Argument(Aliases = new[] { "userIndex", "ui" }, Required = false, TrimQuotation = true)]
        public int UserColumnIndex { get; set; }

        [Argument(Aliases = new[] { "userName", "un" }, Required = false)]
        public string UserColumnName { get; set; }

        #endregion Properties
    }
}
