/*
 * Declares a structure type whose members can be listed or looked up by name. Name and the string
 * indexer use new to hide the inherited members with structure-specific versions. IsAssignableFrom
 * answers whether an aggregate can be assigned to this type.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlStrucDeclaration : IKrlDeclarationWithModifiers, ITypeDeclaration
  {
    IEnumerable<IKrlStrucMember> Members { get; }

    new string Name { get; }

    IKrlDataType Type { get; }

    bool TryGetMember(string memberName, out IKrlStrucMember member);

    bool Contains(string memberName);

    new IKrlStrucMember this[string memberName] { get; }

    bool IsAssignableFrom(IKrlAggregate aggregate);
  }
}
