/*
 * Decides from the installation source whether external tools may run. Only ControllerUpdate is
 * refused; every other listed source and any unlisted value is allowed.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
using Logging;

public class ExternalToolGateKeeper : IExternalToolGateKeeper
{
	public bool IsExternalToolExecutionAllowed(InstallationSource source)
	{
		switch (source)
		{
			case InstallationSource.InstallTech:
			case InstallationSource.BackupManager:
			case InstallationSource.InitialProjectSetupFluxx:
			case InstallationSource.InitialProjectSetupDirect:
			case InstallationSource.InitialProjectSetupBatchInstall:
			case InstallationSource.None:
				return true;


			case InstallationSource.ControllerUpdate:
				return false;

			default:
				return true;
		}
	}
}
}
