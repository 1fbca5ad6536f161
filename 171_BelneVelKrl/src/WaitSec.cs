/*
 * Serializes WAIT SEC followed by the Seconds expression, which must be set before ToKrl is
 * called.
 */
namespace BelneVel.Krl
{
    using System;

    public class WaitSec : Wait
    {
        public ExpressionArithmetic Seconds
        {
            get;
            set;
        }
        public override string ToKrl(Version version,
                                     Serialization.IndentationCounter indentationCounter)
        {
            return @"WAIT SEC " + Seconds.ToKrl(version, indentationCounter);
        }
    }
}
