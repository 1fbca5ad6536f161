/*
 * Models a unary operator kind and maps it to its keyword text. Clone copies the position and Type
 * but not Next, so a clone's Next is null. IsNot is a shortcut for checking the Not kind.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class UnaryOperator : Operator, IKrlUnaryOperator
    {
        public override object Clone()
        {
            return new UnaryOperator
            {
                Line = Line,
                Column = Column,
                EndColumn = EndColumn,
                ParsedToLine = ParsedToLine,
                Type = Type
            };
        }

        public override string ToKrl(IFormatterContext context)
        {
            // None renders as an empty string, so an absent operator adds no text. Any enum value
            // not listed here throws.
            switch (Type)
            {
                case UnaryOperatorType.None:
                    return string.Empty;
                case UnaryOperatorType.Not:
                    return "NOT";
                case UnaryOperatorType.BinaryNot:
                    return "B_NOT";
                default:
                    throw new InvalidOperationException("The NegationOperatorType is unknown");
            }
        }

        public UnaryOperatorType Type { get; internal set; }

        public IKrlUnaryOperator Next { get; internal set; }

        public bool IsNot()
        {
            return Type == UnaryOperatorType.Not;
        }
    }
}
