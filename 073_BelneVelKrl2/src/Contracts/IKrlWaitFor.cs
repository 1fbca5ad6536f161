/*
 * A wait-for statement that holds the condition expression to wait on.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlWaitFor : IKrlStatement, ICommentedItem
  {
    IKrlExpression Expression { get; }
  }
}
