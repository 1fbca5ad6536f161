/*
 * Uses an aggregate as a simple geometric operand; ToKrl writes the aggregate's own text and needs
 * Aggregate set.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionGeometricSimpleAggregate : ExpressionGeometricSimple
    {
        public Aggregate Aggregate { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return Aggregate.ToKrl(version, indentationCounter);
        }
    }
}
