/*
 * Sequence of addition operands joined by logical operators, both lists annotated NotNull. It
 * offers data type queries and an emptiness test.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlLogicalExpression : IConstantValueNode
    {
        [NotNull]
        IReadOnlyList<IKrlAddition> Operands { get; }

        [NotNull]
        IReadOnlyList<IKrlLogicalOperator> Operators { get; }

        IKrlDataType GetDataType();

        /// <summary>
        /// The expected type passed in is annotated CanBeNull.
        /// </summary>
        IKrlDataType GetDataType([CanBeNull] IKrlDataType expectedType);

        bool IsEmptyAddition();
    }
}
