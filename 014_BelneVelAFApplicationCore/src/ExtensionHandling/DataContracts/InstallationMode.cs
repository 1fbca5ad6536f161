/*
 * The modes of an extension operation: uninstall, install or update.
 */
namespace BelneVel.AFApplicationCore.ExtensionHandling.DataContracts
{
	public enum InstallationMode
{
    Uninstall,
    Install,
    Update
}
}
