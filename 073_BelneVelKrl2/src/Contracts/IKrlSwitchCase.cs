/*
 * A case branch of a switch: a statement container that lists the constants it matches, each
 * written as an identifier or a value.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlSwitchCase : IKrlStatement, ICommentedItem, IStatementContainer
  {
    IList<IKrlSwitchConstant> SwitchIds { get; }
  }
}
