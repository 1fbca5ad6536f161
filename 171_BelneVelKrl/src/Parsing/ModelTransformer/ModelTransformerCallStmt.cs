/*
 * Creates a Call with an empty function name and links it to one of five parent kinds. The name
 * and arguments are filled in later by child nodes, through the Call that is returned.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerCallStmt : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            // The call is built before any type check and is discarded if no parent matches.
            var call = new Call(string.Empty);
            var statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                statementContainer.AddStatement(call);
                return call;
            }

            var interrupt = parent as Interrupt;
            if (interrupt != null)
            {
                interrupt.Call = call;
                return call;
            }

            var trigger = parent as Trigger;
            if (trigger != null)
            {
                trigger.Call = call;
                return call;
            }

            var expressionGeometricSimpleCall = parent as ExpressionGeometricSimpleCall;
            if (expressionGeometricSimpleCall != null)
            {
                expressionGeometricSimpleCall.Call = call;
                return call;
            }

            var expressionArithmetic = parent as ExpressionArithmeticEntity;
            if (expressionArithmetic != null)
            {
                // In arithmetic, the call is wrapped in a factor, but the call itself is returned
                // so that children fill the call and not the factor.
                var factor = new ExpressionFactorCall { Call = call };
                expressionArithmetic.Factor = factor;
                return call;
            }

            return base.Transform(tree, parent);
        }
    }
}
