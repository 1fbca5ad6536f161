/*
 * Removes the KFD translation-folder registration for an option when executed, and registers the
 * same folder again on compensation. Both directions go through IControllerOptionRegistryAccess,
 * and each logs first. Initialize does nothing, so no session state is read or kept.
 */
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Action for unregister the folder of KFD translation files in the registry.
    /// </summary>
    internal class UnregisterKfdFolderAction : InstallAction
    {
        private const bool GlobalAction = true;
        private readonly string optionName;
        private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;

        /// <summary>
        /// The option name is both the manifest action and the display name. The sequence name and
        /// order are UserTechHandling rather than an uninstall-specific value, which places this
        /// step among the user-tech actions.
        /// </summary>
        internal UnregisterKfdFolderAction(string optionName, IControllerOptionRegistryAccess controllerOptionRegistryAccess)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UserTechHandling), optionName, (int)InstallSequence.UserTechHandling, GlobalAction)
        {
            this.optionName = optionName;
            this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
        }

        /// <inheritDoc/>
        public override void Compensate()
        {
            WriteInfoToAllLogs("[{0}]\tRegistering KFD folder '{1}'", Name, optionName);
            // Undoes Execute by registering the folder under the same option name.
            controllerOptionRegistryAccess.RegisterKfdFolder(optionName, OptionInstallationLogger);
        }

        /// <inheritDoc/>
        public override void Execute(IInstallationSession session)
        {
            WriteInfoToAllLogs("[{0}]\tUnregistering KFD folder '{1}'", Name, optionName);
            controllerOptionRegistryAccess.UnregisterKfdFolder(optionName, OptionInstallationLogger);
        }

        /// <inheritDoc />
        public override void Initialize(IInstallationSession environment)
        {
            /* Do nothing.                                                                                        */
            /* This action is used during reverse order of uninstall or update action. Its creation is enough.    */
        }
    }
}
