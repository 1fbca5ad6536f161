/*
 * Upgrade choice per instruction: keep existing data or do a clean install.
 */
namespace BelneVel.Update.Core
{
    public enum UpgradeStrategy
    {
        KeepExistingData,
        CleanInstall
    }
}
