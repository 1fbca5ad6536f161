/*
 * Registers a batch file as a run-once action in the controller option registry, tied to a setup
 * marker and the project name. It is a post action at the Setup step. Execute reads the marker's
 * option-history flag and passes it along with the batch file. Compensate unregisters by marker
 * alone, and Initialize does nothing, so no Modification is set.
 */
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.Contracts;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  class RegisterOptionRunOncePostAction : PostAction
  {
    /// <summary>
    /// Passed to the PostAction base as its reboot flag, with the value false.
    /// </summary>
    private const bool IgnoreReboot = false;
    private readonly string batchFileName;
    private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;
    private readonly IRegistrySetupOptionMarker registrySetupOptionMarker;
    private readonly ProjectInfo projectInfo;

    internal RegisterOptionRunOncePostAction(string batchFileName, IControllerOptionRegistryAccess controllerOptionRegistryAccess, IRegistrySetupOptionMarker registrySetupOptionMarker, ProjectInfo projectInfo)
        : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = batchFileName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Setup) }), nameof(InstallSequence.Setup), batchFileName, (int)InstallSequence.Setup, IgnoreReboot)
    {
        this.batchFileName = batchFileName;
        this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
        this.registrySetupOptionMarker = registrySetupOptionMarker;
        this.projectInfo = projectInfo;
    }

    public override void Compensate()
    {
      controllerOptionRegistryAccess.UnregisterRunOnceAction(registrySetupOptionMarker);
    }

    public override void Execute(IInstallationSession session)
    {
      // The history flag is read when the action executes, not when it is constructed.
      var useOptionsHistory = registrySetupOptionMarker.GetUseOptionsHistory();
      controllerOptionRegistryAccess.RegisterRunOnceAction(registrySetupOptionMarker, batchFileName, projectInfo.Name, useOptionsHistory);
    }

    public override void Initialize(IInstallationSession environment)
    {
    }
  }
}
