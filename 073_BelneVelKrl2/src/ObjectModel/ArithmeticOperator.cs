/*
 * Holds one arithmetic operator kind, fixed at construction, and renders it as its KRL symbol.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class ArithmeticOperator : Operator, IKrlArithmeticOperator
    {
        public ArithmeticOperator(ArithmeticOperators type)
        {
            OperatorType = type;
        }

        public ArithmeticOperators OperatorType { get; private set; }

        /// <summary>
        /// The clone gets the same operator kind and source position.
        /// </summary>
        public override object Clone()
        {
            return new ArithmeticOperator(OperatorType)
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
        }

        public override string ToKrl(IFormatterContext context)
        {
            // Each kind maps to one symbol, with MatrixMultiply written as a colon. Any other enum
            // value throws ArgumentOutOfRangeException.
            switch (OperatorType)
            {
                case ArithmeticOperators.Plus:
                    return "+";
                case ArithmeticOperators.Minus:
                    return "-";
                case ArithmeticOperators.Multiply:
                    return "*";
                case ArithmeticOperators.Division:
                    return "/";
                case ArithmeticOperators.MatrixMultiply:
                    return ":";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
