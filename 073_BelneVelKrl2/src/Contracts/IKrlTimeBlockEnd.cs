/*
 * The closing part of a time block, holding an equal sign and an expression.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlTimeBlockEnd : IKrlTimeBlock, IKrlStatement, ICommentedItem
  {
    IKrlEqualSign Equal { get; }

    IKrlExpression Expression { get; }
  }
}
