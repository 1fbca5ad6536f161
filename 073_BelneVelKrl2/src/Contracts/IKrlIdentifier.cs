/*
 * Identifier node with a name, an array-access flag, a mutable list of integer indices, a
 * declaration lookup and an indexer test.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlIdentifier : IKrlNode
    {
        string Name { get; }

        bool IsArrayAccess { get; }

        IList<int> Indices { get; }

        IKrlDeclaration GetDeclaration();

        bool HasIndexer();
    }
}
