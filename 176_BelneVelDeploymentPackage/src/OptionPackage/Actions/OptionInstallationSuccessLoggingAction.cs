/*
 * Writes the closing success messages of an option installation, uninstallation or update to the
 * install log. Each instance is built for one InstallationAction value, is placed at the Last
 * position of the install sequence and is flagged as global. Initialize marks it as a package
 * modification. Execute logs one message chosen by that value, then a return-value line.
 * Compensate does nothing.
 */
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using System;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  internal class OptionInstallationSuccessLoggingAction : InstallAction
  {
    private const bool GlobalAction = true;

    private readonly InstallationAction installationAction;

    internal OptionInstallationSuccessLoggingAction(InstallationAction installationAction)
        : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = installationAction.ToString(), ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.Last), installationAction.ToString(), (int)InstallSequence.Last, GlobalAction)
    {
        this.installationAction = installationAction;
    }

    /// <summary>
    /// Nothing to undo, because Execute only writes log lines.
    /// </summary>
    public override void Compensate() { }

    public override void Execute(IInstallationSession session)
    {
      // An InstallationAction value without a case throws here, before the return-value line is
      // logged.
      switch (installationAction) {
        case InstallationAction.Installation:
          Log(LoggingCategory.Info, ".Technology Setup executed successfully!!");
          break;
        case InstallationAction.Uninstallation:
          Log(LoggingCategory.Info, ".Technology Remove executed successfully!!");
          break;
        case InstallationAction.Update:
          Log(LoggingCategory.Info, ".Technology Update executed successfully!!");
          break;
        default:
          throw new ArgumentOutOfRangeException($"{installationAction}");
      }

      Log(LoggingCategory.Info, ".Return value = 0");
    }

    public override void Initialize(IInstallationSession environment)
    {
      Modification = Contracts.Deployment.ModificationType.InstalledPackage;
    }
  }
}
