/*
 * An intermediate part of a time block, holding an equal sign and an expression node.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlTimeBlockPart : IKrlTimeBlock, IKrlStatement, ICommentedItem
  {
    IKrlEqualSign Equal { get; }

    IKrlExpression Expression { get; }
  }
}
