/*
 * Removes an option's registration from the controller registry on Execute and registers it again
 * on Compensate. Construction captures everything Compensate needs to rebuild the registration:
 * the package container (for option, version appendix and metadata), the dependency walker, the
 * controller type and the firmware version. Execute uses only the container and the registry
 * access, and Initialize does nothing.
 */
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Action to unregister an option.
    /// </summary>
    internal class UnregisterOptionAction : InstallAction
    {
        private const bool GlobalAction = true;

        private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;
        private readonly ControllerType controllerType;
        private readonly IDependencyHierarchyWalker dependencyHierarchyWalker;
        private readonly System.Version firmwareVersion;
        private readonly IKopFileContainer kopFileContainer;

        /// <summary>
        /// Construction stores everything Compensate needs, because re-registration happens long
        /// after the original registration context is gone.
        /// </summary>
        internal UnregisterOptionAction(IKopFileContainer kopFileContainer, IControllerOptionRegistryAccess controllerOptionRegistryAccess, IDependencyHierarchyWalker dependencyHierarchyWalker, ControllerType controllerType, System.Version firmwareVersion)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = kopFileContainer.OptionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UninstallOption), kopFileContainer.OptionName, (int)InstallSequence.UninstallOption, GlobalAction)
        {
            this.kopFileContainer = kopFileContainer;
            this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
            this.dependencyHierarchyWalker = dependencyHierarchyWalker;
            this.controllerType = controllerType;
            this.firmwareVersion = firmwareVersion;
        }

        /// <inheritDoc/>
        public override void Compensate()
        {
            WriteInfoToAllLogs("[{0}]\tRegistering option '{1}'",
                               Name,
                               kopFileContainer.OptionName);

            // Re-registration uses the package's own option description, version appendix and
            // metadata, so the restored entry matches the package being uninstalled. An empty
            // IOptionDescription array is passed as the third argument.
            controllerOptionRegistryAccess.RegisterOption(kopFileContainer.Option,
                                                          kopFileContainer.VersionAppendix,
                                                          new BelneVel.Atoms.Device.IOptionDescription[0],
                                                          dependencyHierarchyWalker,
                                                          controllerType,
                                                          firmwareVersion,
                                                          OptionInstallationLogger,
                                                          kopFileContainer.GetMetadata());
        }

        /// <inheritDoc/>
        public override void Execute(IInstallationSession session)
        {
            WriteInfoToAllLogs("[{0}]\tUnregistering option '{1}'",
                               Name,
                               kopFileContainer.OptionName);

            Atoms.Device.IOptionDescription optionDescription = kopFileContainer.Option;
            // The log line names the option by OptionName, but unregistration goes by the option's
            // Identifier.
            controllerOptionRegistryAccess.UnregisterOption(optionDescription.Identifier, OptionInstallationLogger);
        }

        /// <inheritDoc />
        public override void Initialize(IInstallationSession environment)
        {
            /* Do nothing.                                                                                        */
            /* This action is used during reverse order of uninstall or update action. Its creation is enough.    */
        }
    }
}
