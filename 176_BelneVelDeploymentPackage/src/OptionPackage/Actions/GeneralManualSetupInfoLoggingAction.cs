/*
 * Writes a Version.ini-style line to the installation log in the Last sequence, naming an option,
 * its three-part minimum version and its revision as build. It writes no file itself. Initialize
 * still marks the step as WriteKrcInfo, and Compensate does nothing.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System.Diagnostics.CodeAnalysis;

    using BelneVel.Atoms.Device;
    using BelneVel.DeploymentPackage.Installer;
    using BelneVel.DeploymentPackage.Logging;

    using ModificationType = BelneVel.Contracts.Deployment.ModificationType;

    #endregion

    [ExcludeFromCodeCoverage]
    internal class GeneralManualSetupInfoLoggingAction : InstallAction
    {
        #region Constants and Fields

        private const bool GlobalAction = true; // no robot depedency

        private readonly IOptionDescription optionDescription;

        /// <summary>
        /// Passes the option identifier as manifest action and target, and GlobalAction as the
        /// final base argument.
        /// </summary>
        internal GeneralManualSetupInfoLoggingAction(IOptionDescription optionDescription)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionDescription.Identifier, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.Last), optionDescription.Identifier, (int)InstallSequence.Last, GlobalAction)
        {
            this.optionDescription = optionDescription;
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
        public override void Execute(IInstallationSession session)
        {
            this.WriteVersionIniEntryLine();
        }

        public override void Initialize(IInstallationSession environment)
        {
            this.Modification = ModificationType.WriteKrcInfo;
        }

        #endregion

        #region Methods

        private void WriteVersionIniEntryLine()
        {
            var versionIniLine = string.Format(
                ".Version.ini: Option={0} Version=V{1} Build={2}",
                this.optionDescription.Identifier,
                this.optionDescription.MinVersion.ToString(3),
                this.optionDescription.MinVersion.Revision);

            // Logged at Info level through the base Log method only.
            this.Log(LoggingCategory.Info, versionIniLine);
        }

        #endregion
    }
}
