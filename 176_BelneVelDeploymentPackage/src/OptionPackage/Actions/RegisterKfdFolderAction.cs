/*
 * Registers the option's KFD folder in the controller option registry during Execute and
 * unregisters it in Compensate, so a rolled-back install removes the registration. The action runs
 * at the UserTechHandling step, is flagged global, and reports a package modification once it is
 * initialized.
 */
using BelneVel.Contracts;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  internal class RegisterKfdFolderAction : InstallAction
  {
    private const bool GlobalAction = true;

    private readonly string optionName;
    private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;

    internal RegisterKfdFolderAction(string optionName, IControllerOptionRegistryAccess controllerOptionRegistryAccess)
        : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UserTechHandling), optionName, (int)InstallSequence.UserTechHandling, GlobalAction)
    {
        this.optionName = optionName;
        this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
    }

    public override void Compensate()
    {
      WriteCompensating(this);
      // Unregisters by option name alone; nothing here checks whether Execute ran first.
      controllerOptionRegistryAccess.UnregisterKfdFolder(optionName, OptionInstallationLogger);
    }

    public override void Execute(IInstallationSession session)
    {
      WriteExecuting(this);
      controllerOptionRegistryAccess.RegisterKfdFolder(optionName, OptionInstallationLogger);
    }

    public override void Initialize(IInstallationSession environment)
    {
      Modification = Contracts.Deployment.ModificationType.InstalledPackage;
    }
  }
}
