/*
 * Uses a call as a simple geometric operand; ToKrl writes the call's text and needs Call set.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionGeometricSimpleCall : ExpressionGeometricSimple
    {
        public Call Call { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return Call.ToKrl(version, indentationCounter);
        }
    }
}
