/*
 * A variable declaration that can name several identifiers of one type, counted by
 * IdentifierCount. The data type and the references of a single identifier are looked up by name
 * or by identifier node, and identifiers are fetched by index.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
  public interface IVariableDeclaration : IKrlDeclarationWithModifiers, IIdentifierDeclaration, IIdentifiable
  {
    IKrlConstant Constant { get; }

    /// <summary>
    /// Decl has a setter, unlike the other members, so the keyword can be switched on an existing
    /// declaration.
    /// </summary>
    bool Decl { get; set; }

    IKrlKeyword DeclarationKeyword { get; }

    int IdentifierCount { get; }

    bool IsLocal { get; }

    IKrlDataType Type { get; }

    IKrlDataType GetDataType(string identifierName);

    IKrlDataType GetDataType(IKrlIdentifier identifier);

    IKrlIdentifier GetIdentifier(int index);

    IKrlIdentifier GetIdentifier();

    IEnumerable<IKrlIdentifierReference> GetReferences(string identifier);
  }
}
