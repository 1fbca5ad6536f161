/*
 * Wraps an Io value as a factor; ToKrl delegates to it and needs Io set.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionFactorIo : ExpressionFactor
    {
        public Io Io { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return Io.ToKrl(version, indentationCounter);
        }
    }
}
