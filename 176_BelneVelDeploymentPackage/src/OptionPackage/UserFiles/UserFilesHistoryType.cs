/*
 * User-file history kinds; UnInstall (0) and Uninstall (4) are distinct values.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public enum UserFilesHistoryType
    {
        UnInstall,
        Reinstall,
        Backup,
        Restore,
        Uninstall,
        UserFileAdded,
        UserFileDeleted,
    }
}
