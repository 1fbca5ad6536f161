/*
 * Represents one bracket token in the object model and prints it back as its single character,
 * round, curly or square, left or right.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Bracket : KrlElement, IKrlBracket
    {
        public BracketType BracketType { get; internal set; }

        /// <summary>
        /// Any BracketType value not listed throws ArgumentOutOfRangeException instead of printing
        /// something.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            switch (BracketType)
            {
                case BracketType.RoundLeft:
                    return "(";

                case BracketType.RoundRight:
                    return ")";

                case BracketType.CurlyLeft:
                    return "{";

                case BracketType.CurlyRight:
                    return "}";

                case BracketType.SquareLeft:
                    return "[";

                case BracketType.SquareRight:
                    return "]";

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Copies the position values and BracketType, the only state this class adds.
        /// </summary>
        public override object Clone()
        {
            return new Bracket
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                BracketType = this.BracketType
            };
        }
    }
}
