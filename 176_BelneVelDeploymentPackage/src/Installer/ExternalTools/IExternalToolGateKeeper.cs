/*
 * Decides, from the installation source alone, whether external tools may run.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public interface IExternalToolGateKeeper
    {
        bool IsExternalToolExecutionAllowed(InstallationSource source);
    }
}
