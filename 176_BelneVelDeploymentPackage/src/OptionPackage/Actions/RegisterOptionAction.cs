/*
 * Registers one option package in the controller option registry and unregisters it on
 * compensation. The constructor captures the package container, the registry access, the
 * dependency walker, the controller type, the firmware version and the project's option list.
 * Execute passes all of them, together with the version appendix and the package metadata, to
 * RegisterOption. The action runs at the InstallOption step and is flagged global.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.DeploymentPackage.Installer;
using System;
using System.Collections.Generic;
using Op = BelneVel.AtomsServices.OptionHandling;
using Version = System.Version;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  class RegisterOptionAction : InstallAction
  {
    private const bool GlobalAction = true;

    private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;
    private readonly ControllerType controllerType;
    private readonly IDependencyHierarchyWalker dependencyHierarchyWalker;
    private readonly Version firmwareVersion;
    private readonly IKopFileContainer kopFileContainer;
    /// <summary>
    /// The project's options, handed unchanged to the registry call together with the dependency
    /// walker.
    /// </summary>
    private readonly IList<IOptionDescription> projectOptions;

    internal RegisterOptionAction(IKopFileContainer kopFileContainer, IControllerOptionRegistryAccess controllerOptionRegistryAccess, IDependencyHierarchyWalker dependencyHierarchyWalker, ControllerType controllerType, Version firmwareVersion, IList<IOptionDescription> projectOptions)
        : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = kopFileContainer.OptionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.InstallOption), kopFileContainer.OptionName, (int)InstallSequence.InstallOption, GlobalAction)
    {
        this.kopFileContainer = kopFileContainer;
        this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
        this.dependencyHierarchyWalker = dependencyHierarchyWalker;
        this.controllerType = controllerType;
        this.firmwareVersion = firmwareVersion;
        this.projectOptions = projectOptions;
    }

    public override void Compensate()
    {
      WriteInfoToAllLogs("[{0}]\tUnregistering option '{1}'", Name, kopFileContainer.OptionName);
      var option = kopFileContainer.Option;
      // Unregistering uses only the option identifier, not the option name written to the log line
      // above.
      controllerOptionRegistryAccess.UnregisterOption(option.Identifier, OptionInstallationLogger);
    }

    public override void Execute(IInstallationSession session)
    {
      WriteInfoToAllLogs("[{0}]\tRegistering option '{1}'", Name, kopFileContainer.OptionName);
      // GetMetadata is called when the action executes, so it reflects the container at that
      // moment and not at construction.
      controllerOptionRegistryAccess.RegisterOption(kopFileContainer.Option, kopFileContainer.VersionAppendix, projectOptions, dependencyHierarchyWalker, controllerType, firmwareVersion, OptionInstallationLogger, kopFileContainer.GetMetadata());
    }

    public override void Initialize(IInstallationSession environment)
    {
      Modification = Contracts.Deployment.ModificationType.InstalledPackage;
    }
  }
}
