/*
 * Logical combinators for filter conditions: and, or, not.
 */
namespace BelneVel.UpdateManager.Filtering.Model
{
    public enum LogicalOperators
    {
        And,

        Or,
        Not
    }
}
