/*
 * One data-typed member entry of a structure declaration, which can declare several identifiers,
 * as in REAL A1, A2. Identifiers can be looked up by name.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlStrucMember : IDataTypedItem, IKrlNode
  {
    IEnumerable<IKrlIdentifier> Identifiers { get; }

    IEnumerable<string> Names { get; }

    bool Contains(string idName);

    IKrlIdentifier GetIdentifier(string idName);
  }
}
