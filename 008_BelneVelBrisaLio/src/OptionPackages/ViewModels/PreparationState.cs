/*
 * States an option can be in before and after registering for update, uninstall or install.
 */
namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    public enum PreparationState
    {
        None,
        RegisteredForUpdate,
        RegisteredForUninstall,
        RegisteredForInstall,
        Uninstalled,
        Done
    }
}
