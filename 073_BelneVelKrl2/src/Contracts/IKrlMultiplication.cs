/*
 * Unary operands joined by arithmetic operators; the operands form a mutable list while the
 * operators are read-only. It offers data type queries with or without an expected type.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlMultiplication : IConstantValueNode
    {
        IList<IKrlUnary> Operands { get; }
        
        IReadOnlyList<IKrlArithmeticOperator> Operators { get; }

        IKrlDataType GetDataType();

        IKrlDataType GetDataType(IKrlDataType expectedType);
    }
}
