/*
 * Term preceded by a read-only list of unary operators. It offers data type queries and a check
 * for a constant enumeration, which returns the enumeration value through an out parameter.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlNegation : IConstantValueNode
    {
        IReadOnlyList<IKrlUnaryOperator> Operators { get; }

        IKrlTerm Term { get; }

        IKrlDataType GetDataType();

        IKrlDataType GetDataType(IKrlDataType expectedType);

        bool IsConstantEnumeration(out string value);
    }
}
