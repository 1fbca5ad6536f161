/*
 * Reference term to an identifier. It carries an access mode, a read-only member path and indices,
 * and can look up its declaration and data type.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlIdentifierReference : IKrlTerm, IHaveIndices
    {
        AccessMode AccessMode { get; }

        IKrlIdentifier Identifier { get; }

        string Name { get; }

        IReadOnlyList<IKrlMemberPath> Path { get; }

        IKrlDeclaration GetDeclaration();

        /// <summary>
        /// Returns int?, so the index at a given position may have no value.
        /// </summary>
        int? GetIndex(int i);

        bool HasIndices();

        bool HasPath();

        IKrlDataType GetDataType();
    }
}
