/*
 * Wraps a constant as an expression factor, optionally tied to a module; type inference looks at
 * the constant's concrete class, and ToKrl writes the constant's own text.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionFactorConstant : ExpressionFactor
    {
        public ExpressionFactorConstant(Constant constant) {
            Constant = constant;
        }

        public ExpressionFactorConstant(Constant constant, Module module) {
            Constant = constant;
            Module = module;
        }

        public Constant Constant { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter) {
            return Constant.ToKrl(version, indentationCounter);
        }
    }
}
