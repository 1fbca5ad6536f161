/*
 * Kinds of change on a target: added, deleted or changed.
 */
namespace BelneVel.WorkOnline.OnlineServices
{
    public enum TargetChangeType
    {
        Added,
        Deleted,
        Changed,
    }
}
