/*
 * Two states for a column: sorted or not sorted.
 */
namespace BelneVel.UpdateManager.Utils
{
    public enum SortColumn
    {
        Sorted,
        NoSorted
    }
}
