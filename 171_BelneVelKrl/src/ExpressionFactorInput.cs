/*
 * A numbered input factor that can sit in the tree but cannot be written out: ToKrl always throws
 * NotSupportedException.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionFactorInput : ExpressionFactor
    {
        public int Number { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            throw new NotSupportedException("Input factors cannot be written as KRL.");
        }
    }
}
