/*
 * Appends one readable line per option install, removal or update to the KRC info file as the last
 * install step, after copying that file into the session's backup folder. Execute backs the file
 * up first. It then formats the identifier, the three-part minimum version, an optional creator,
 * the revision as build number, the action's verb and a local timestamp, and appends the line in
 * Windows-1252 encoding. Compensate only writes the compensating log entry.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.Contracts;
    using BelneVel.Contracts.Deployment;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.DeploymentPackage.Installer;

    #endregion

    /// <summary>
    ///     Appends a log entry to the KRC info file for option installations
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class AppendOptionInstallationKrcInfoAction : InstallAction
    {
        #region Constants and Fields

        /// <summary>
        /// Verb used in the appended line; an action missing from this map makes the lookup in
        /// Execute throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<InstallationAction, string> MessageExpressionDictionary = new
            Dictionary<InstallationAction, string>
            {
                { InstallationAction.Installation, "installed" },
                { InstallationAction.Uninstallation, "removed" },
                { InstallationAction.Update, "updated" }
            };

        private readonly InstallationAction installationAction;

        private readonly string krcInfoPath;

        private readonly OptionData metaData;

        private readonly Atoms.Device.IOptionDescription optionDescription;

        /// <summary>
        /// Random file under the session backup path, chosen by BackupKrcInfo and reassigned on
        /// each Execute.
        /// </summary>
        private string backupPath;

        internal AppendOptionInstallationKrcInfoAction(OptionData metaData, Atoms.Device.IOptionDescription optionDescription, InstallationAction installationAction, string krcInfoPath)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionDescription.Identifier, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.Last), krcInfoPath, (int)InstallSequence.Last, true)
        {
            this.metaData = metaData;
            this.optionDescription = optionDescription;
            this.installationAction = installationAction;
            this.krcInfoPath = krcInfoPath;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Execute the roll back operation for a transaction step
        /// </summary>
        public override void Compensate()
        {
            WriteCompensating(this);
        }

        /// <summary>
        ///     Execute the transaction step and may return a rollback operation
        /// </summary>
        public override void Execute(IInstallationSession session)
        {
            this.WriteExecuting(this);

            this.BackupKrcInfo(session);

            // Month-day pattern of the current culture, then four-digit year and 24-hour time,
            // each read from a separate DateTime.Now call.
            var date = string.Format(
                CultureInfo.CurrentCulture,
                "{0} {1} {2}",
                DateTime.Now.ToString("M", CultureInfo.CurrentCulture),
                DateTime.Now.ToString("yyyy", CultureInfo.CurrentCulture),
                DateTime.Now.ToString("HH:mm:ss", CultureInfo.CurrentCulture));

            var lineToAppend = StringExtensions.FormatInvariant(
                "{0} V{1}{2}, Build{3} {4} at {5}{6}",
                this.optionDescription.Identifier,
                this.optionDescription.MinVersion.ToString(3),
                AddCreator(this.optionDescription.GetDisplayedCreator(this.metaData.Customer)),
                this.optionDescription.MinVersion.Revision,
                MessageExpressionDictionary[this.installationAction],
                date,
                Environment.NewLine);

            // Code page 1252 is used for the appended text whatever encoding the existing file
            // has.
            File.AppendAllText(this.krcInfoPath, lineToAppend, Encoding.GetEncoding(1252));
        }

        public override void Initialize(IInstallationSession environment)
        {
            this.Modification = ModificationType.WriteKrcInfo;
        }

        #endregion

        #region Methods

        private static string AddCreator(string creator)
        {
            // The padding spaces come from the format, so a creator leaves a space before the
            // comma that follows it in the line.
            return !string.IsNullOrEmpty(creator) ? StringExtensions.FormatInvariant(" ({0}) ", creator) : string.Empty;
        }

        private void BackupKrcInfo(IInstallationSession session)
        {
            // An empty file is created when none exists, so the copy below has a source and the
            // later append starts a new file.
            if (!File.Exists(this.krcInfoPath))
            {
                File.AppendAllText(this.krcInfoPath, string.Empty);
            }

            // Random names are drawn until one is unused, so File.Copy, which would throw on an
            // existing target, never meets an earlier backup.
            do
            {
                this.backupPath = Path.Combine(session.BackupPath, Path.GetRandomFileName());
            }
            while (File.Exists(this.backupPath));

            try
            {
                File.Copy(this.krcInfoPath, this.backupPath);
                this.WriteInfoToAllLogs(
                    "[{0}]\tBackup for '{1}' created.",
                    this.Name,
                    this.krcInfoPath);
            }
            catch (Exception exception)
            {
                // A failure in the copy or its log entry is logged and rethrown as an
                // InstallerException carrying the backup path and the original exception.
                var error = ErrorHelper.CreateErrorInfo(
                    BelneVel.CoreUtil.ExceptionHandling.ExceptionSource.Filesystem,
                    ErrorCode.FileElementBackup,
                    this.backupPath);

                this.WriteErrorToAllLogs("[{0}]\t{1}", this.Name, error.Message);

                throw new InstallerException(error, ElementInfo.Manifest, exception);
            }
        }

        #endregion
    }
}
