/*
 * DesiredAction of an update instruction: install, uninstall or enable a package.
 */
namespace BelneVel.Update.Core
{
    public enum InstallationAction
    {
        Install,
        Uninstall,
        Enable
    }
}
