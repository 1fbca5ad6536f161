/*
 * A stop-when statement holds a condition, an OnStart flag and a path expression, and is visited
 * through VisitStopWhen.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlStopWhen : IKrlStatement, ICommentedItem
  {
    IKrlExpression Condition { get; }

    bool OnStart { get; }

    IKrlAddition PathExpression { get; }
  }
}
