/*
 * A trigger statement. TriggerType tells the path form from the distance form, and the statement
 * carries delay, priority, timeout and path expressions along with the assignment, call or exec it
 * runs.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlTrigger : IKrlStatement, ICommentedItem
  {
    IKrlAssignment Assignment { get; }

    IKrlCall Call { get; }

    IKrlAddition DelayExpression { get; }

    IKrlAddition UpTimeout { get; }

    IKrlAddition Distance { get; }

    IKrlExec Exec { get; }

    bool OnStart { get; }

    IKrlAddition PathExpression { get; }

    IKrlAddition PrioExpression { get; }

    TriggerType TriggerType { get; }
  }
}
