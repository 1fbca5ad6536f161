/*
 * Whether a conflict concerns a file, a directory, or neither.
 */
namespace BelneVel.WorkOnline.Synchronization
{
    public enum ConflictElementType
    {
        None,
        File,
        Directory
    }
}
