/*
 * Removes the option installer batch file, if present, as a Setup-sequence post action; the path
 * doubles as manifest action and step target.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    #endregion

    [ExcludeFromCodeCoverage]
    internal class DeleteBatchFilePostAction : Installer.PostAction
    {
        #region Constants and Fields

        private const bool IgnoreReboot = false;

        private readonly string optionInstallerBatchFile;

        /// <summary>
        /// IgnoreReboot is false and goes to the base with the Setup sequence name and numeric
        /// order.
        /// </summary>
        internal DeleteBatchFilePostAction(string optionInstallerBatchFile)
            : base(new Installer.PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionInstallerBatchFile, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Setup) }), nameof(Installer.InstallSequence.Setup), optionInstallerBatchFile, (int)Installer.InstallSequence.Setup, IgnoreReboot)
        {
            this.optionInstallerBatchFile = optionInstallerBatchFile;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Execute the roll back operation for a transaction step
        /// </summary>
        public override void Compensate()
        {
        }

        /// <summary>
        ///     Execute the transaction step and may return a rollback operation
        /// </summary>
        public override void Execute(Installer.IInstallationSession session)
        {
            // A missing file is skipped; no copy is kept and Compensate is empty, so a deletion is
            // not undone on rollback.
            if (File.Exists(this.optionInstallerBatchFile))
            {
                File.Delete(this.optionInstallerBatchFile);
            }
        }

        public override void Initialize(Installer.IInstallationSession environment)
        {
        }

        #endregion
    }
}
