/*
 * A switch statement: the tested expression, its case branches, a separate default branch and the
 * closing end-switch node.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlSwitchStatement : IKrlStatement, ICommentedItem
  {
    IList<IKrlSwitchCase> Cases { get; }

    IKrlSwitchCase Default { get; }

    IKrlEndSwitch EndSwitch { get; }

    IKrlExpression Expression { get; }
  }
}
