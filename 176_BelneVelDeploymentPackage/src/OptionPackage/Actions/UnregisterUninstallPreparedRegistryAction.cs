/*
 * Deletes the option's uninstall-prepared value from the controller registry when executed.
 * Initialize and Compensate are empty, so a rollback leaves the value removed.
 */
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// UninstallOptionAction adds this as its first child and passes the option identifier as
    /// optionName.
    /// </summary>
    internal class UnregisterUninstallPreparedRegistryAction : InstallAction
    {
        private const bool GlobalAction = true;
        private readonly string optionName;
        private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;

        internal UnregisterUninstallPreparedRegistryAction(string optionName, IControllerOptionRegistryAccess controllerOptionRegistryAccess)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UninstallOption), optionName, (int)InstallSequence.UninstallOption, GlobalAction)
        {
            this.optionName = optionName;
            this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
        }

        public override void Compensate()
        {
        }

        public override void Execute(IInstallationSession session)
        {
            WriteExecuting(this);
            controllerOptionRegistryAccess.RemoveUninstallPreparedRegistryValue(optionName);
        }

        public override void Initialize(IInstallationSession environment)
        {
        }
    }
}
