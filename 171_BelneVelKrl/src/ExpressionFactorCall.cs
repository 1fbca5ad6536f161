/*
 * Wraps a call as an expression factor; ToKrl writes the call's own text and needs Call set, which
 * the parameterless constructor leaves null.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionFactorCall : ExpressionFactor
    {
        public ExpressionFactorCall() {
        }

        public ExpressionFactorCall(Call call) {
            Call = call;
        }

        public Call Call { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return Call.ToKrl(version, indentationCounter);
        }
    }
}
