/*
 * Names the kind of option operation; the implicit values are 0 to 3, and Install aliases
 * Installation (0).
 */
namespace BelneVel.DeploymentPackage.OptionPackage
{
    public enum InstallationAction
    {
        Installation,
        Uninstallation,
        Update,
        Renew,
        Install = Installation,
    }
}
