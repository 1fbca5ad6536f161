/*
 * Nests a whole Expression as a factor; ToKrl writes it unchanged, adds no parentheses, and needs
 * Expr set.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionFactorExpression : ExpressionFactor
    {
        public Expression Expr { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter) {
            return Expr.ToKrl(version, indentationCounter);
        }
    }
}
