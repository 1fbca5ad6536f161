/*
 * One step of a member path. It has a name, indices, its identifier reference, a data type and a
 * lookup of its structure declaration.
 */
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlMemberPath : IHaveIndices
    {
        IKrlIdentifierReference IdReference { get; }

        string Name { get; }

        IKrlDataType GetDataType();

        bool HasIndices();

        IKrlStrucDeclaration GetStructDeclaration();
    }
}
