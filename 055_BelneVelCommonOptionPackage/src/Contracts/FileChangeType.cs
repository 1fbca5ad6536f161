/*
 * Kinds of file change; Renamed is 0 and so the default.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    public enum FileChangeType
    {
        Renamed,
        Deleted,
        Added,
        FolderRenamed
    }
}
