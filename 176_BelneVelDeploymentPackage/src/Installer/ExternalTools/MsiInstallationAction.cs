/*
 * The values are implicitly numbered: Install is 0, Uninstall is 1, and Update is 2.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public enum MsiInstallationAction
    {
        Install,
        Uninstall,
        Update
    }
}
