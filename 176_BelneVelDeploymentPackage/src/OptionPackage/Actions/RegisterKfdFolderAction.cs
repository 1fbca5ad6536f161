using BelneVel.Contracts;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  internal class RegisterKfdFolderAction : InstallAction
  {
    private const bool GlobalAction = true;

    private readonly string optionName;
    private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;

    public override void Compensate()
    {
      // Reverses Execute by unregistering the same option's KFD folder.
      WriteCompensating(this);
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
