/*
 * Records an option's installation or removal as an "Action=option" line in a batch file during
 * the Setup sequence, and takes that line back out when the step is rolled back. Execute creates
 * the file if needed. It appends a line only when the registry setup option marker says the option
 * is needed for project activation. Compensate rewrites the file without the matching line. Update
 * is written and removed as an Installation line, so both methods must map it the same way.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    #endregion

    [ExcludeFromCodeCoverage]
    internal class AppendBatchFilePostAction : Installer.PostAction
    {
        #region Constants and Fields

        private const bool IgnoreReboot = false;

        private readonly string batchFilePath;

        private readonly InstallationAction installationAction;

        private readonly string optionName;

        private readonly IRegistrySetupOptionMarker registrySetupOptionMarker;

        /// <summary>
        /// The base receives a manifest naming the option with element type Setup, the Setup
        /// sequence name and its numeric order, the batch file as target, and IgnoreReboot (false).
        /// </summary>
        internal AppendBatchFilePostAction(string optionName, string batchFilePath, IRegistrySetupOptionMarker registrySetupOptionMarker, InstallationAction installationAction)
            : base(new Installer.PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Setup) }), nameof(Installer.InstallSequence.Setup), batchFilePath, (int)Installer.InstallSequence.Setup, IgnoreReboot)
        {
            this.optionName = optionName;
            this.batchFilePath = batchFilePath;
            this.registrySetupOptionMarker = registrySetupOptionMarker;
            this.installationAction = installationAction;
        }

        #endregion

        #region Public Methods and Operators

        public override void Compensate()
        {
            if (!File.Exists(this.batchFilePath))
            {
                return;
            }

            // Update maps to Installation because Execute writes an Installation line for updates;
            // every line equal to it, ignoring case, is dropped, and the remaining lines are
            // written back with the environment's line ending.
            var lineToRemove = this.GetActionLine(
                this.installationAction == InstallationAction.Update
                    ? InstallationAction.Installation
                    : this.installationAction);
            var stringBuilder = new StringBuilder();
            var lines = File.ReadAllLines(this.batchFilePath);
            foreach (var line in lines)
            {
                if (!line.Equals(lineToRemove, StringComparison.OrdinalIgnoreCase))
                {
                    stringBuilder.AppendLine(line);
                }
            }

            File.WriteAllText(this.batchFilePath, stringBuilder.ToString());
        }

        public override void Execute(Installer.IInstallationSession session)
        {
            if (!File.Exists(this.batchFilePath))
            {
                // Close releases the handle from File.Create at once so AppendText below can open
                // the file; the empty file stays even when no line is appended.
                File.Create(this.batchFilePath).Close();
            }

            if (this.installationAction == InstallationAction.Installation
                || this.installationAction == InstallationAction.Update)
            {
                if (this.registrySetupOptionMarker.IsOptionNeededForProjectActivationOnAdd(this.optionName))
                {
                    using (var writer = File.AppendText(this.batchFilePath))
                    {
                        var line = this.GetActionLine(InstallationAction.Installation);
                        writer.WriteLine(line);
                    }
                }

                return;
            }

            // Uninstallation appends only when the marker reports the option is needed on delete;
            // any other value appends nothing.
            if (this.installationAction == InstallationAction.Uninstallation
                && this.registrySetupOptionMarker.IsOptionNeededForProjectActivationOnDelete(this.optionName))
            {
                using (var writer = File.AppendText(this.batchFilePath))
                {
                    var line = this.GetActionLine(InstallationAction.Uninstallation);
                    writer.WriteLine(line);
                }
            }
        }

        public override void Initialize(Installer.IInstallationSession environment)
        {
        }

        #endregion

        #region Methods

        private string GetActionLine(InstallationAction installationAction)
        {
            // Enum name followed by the option, e.g. Installation with "Opt1" gives
            // "Installation=Opt1".
            return $"{installationAction}={this.optionName}";
        }

        #endregion
    }
}
