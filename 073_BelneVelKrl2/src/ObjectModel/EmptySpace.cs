/*
 * Blank columns in a line, rendered as spaces; cloning always throws.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class EmptySpace : KrlElement
    {
        public override object Clone()
        {
            throw new NotSupportedException("Cloning an EmptySpace element is not supported.");
        }

        public override string ToKrl(Contracts.IFormatterContext context)
        {
            // The width is EndColumn - Column, with at least one space: columns 1 to 5 give four
            // spaces, and columns 1 to 1 give one space.
            return " ".PadLeft(EndColumn - Column);
        }
    }
}
