/*
 * Fields a filter can test, including an entry for a logical operator.
 */
namespace BelneVel.UpdateManager.Filtering.Model.Filterers
{
    public enum FilteringCriteria
    {
        ServerName,
        Address,
        RolloutName,
        JobState,
        LogicalOperator
    }
}
