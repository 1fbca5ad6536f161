/*
 * Comparison operators available to filters: equals, not equals, contains, starts with.
 */
namespace BelneVel.UpdateManager.Filtering.Model
{
    public enum EqualityOperators
    {
        Equals,

        NotEquals,
        Contains,
        StartsWith,
    }
}
