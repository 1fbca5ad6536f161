/*
 * A wait-sec statement whose Seconds addition expression gives the waiting time.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlWaitSecStatement : IKrlStatement, ICommentedItem
  {
    IKrlAddition Seconds { get; }
  }
}
