/*
 * The until clause of a repeat loop, linking its condition expression back to the repeat node.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlUntil : IKrlNode, ICommentedItem
  {
    IKrlExpression Expression { get; }

    IKrlRepeat Repeat { get; }
  }
}
