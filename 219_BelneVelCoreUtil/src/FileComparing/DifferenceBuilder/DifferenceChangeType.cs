/*
 * Whether a piece of a compared text was kept, deleted or inserted.
 */
namespace BelneVel.CoreUtil.FileComparing.DifferenceBuilder
{
    public enum DifferenceChangeType
    {
        None,
        Delete,
        Insert
    }
}
