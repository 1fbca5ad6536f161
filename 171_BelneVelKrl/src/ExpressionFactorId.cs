/*
 * Wraps an identifier reference as a factor; the reference is fixed at construction and written
 * through its own ToKrl.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionFactorId : ExpressionFactor
    {
        public ExpressionFactorId(IdReference idReference) {
            IdReference = idReference;
        }

        public IdReference IdReference { get; private set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return IdReference.ToKrl(version, indentationCounter);
        }
    }
}
