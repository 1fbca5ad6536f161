/*
 * Represents one logical operator in a logical expression and maps its OperatorType to the KRL
 * keyword. The binary variants carry a B_ prefix, so BinaryAnd gives B_AND.
 */
using System;

using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents a logical operator.
    /// </summary>
    internal class LogicalOperator : KrlElement, IKrlLogicalOperator
    {
        /// <inheritdoc />
        public override object Clone()
        {
            // Clone copies position and operator type; there are no child nodes to deep-copy.
            return new LogicalOperator
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                OperatorType = OperatorType,
            };
        }

        /// <inheritdoc />
        public LogicalOperatorType OperatorType { get; internal set; }

        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            switch (OperatorType)
            {
                case LogicalOperatorType.Or:
                    return "OR";

                case LogicalOperatorType.BinaryOr:
                    return "B_OR";

                case LogicalOperatorType.Exor:
                    return "EXOR";

                case LogicalOperatorType.BinaryExor:
                    return "B_EXOR";

                case LogicalOperatorType.And:
                    return "AND";

                case LogicalOperatorType.BinaryAnd:
                    return "B_AND";

                // None writes nothing, so it contributes an empty keyword.
                case LogicalOperatorType.None:
                    return string.Empty;

                // Any value outside the named members, such as an arbitrary integer cast to
                // LogicalOperatorType, throws ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
