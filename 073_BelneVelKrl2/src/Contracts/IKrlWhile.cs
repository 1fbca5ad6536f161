/*
 * A while loop: a statement container with its loop condition and the matching end-while node.
 */
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlWhile : IKrlStatement, ICommentedItem, IStatementContainer
  {
    IKrlExpression Expression { get; }

    IKrlEndWhile EndWhile { get; }
  }
}
