/*
 * Creates a Call node and attaches it according to its parent: it is appended as a statement to a
 * statement container, or stored in the call slot of a negation, interrupt declaration, trigger or
 * geometric operand.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerCallStmt : BaseModelTransformer
    {
        //Can be instruction (i.e. a complete KrlCalls), or an Expression
        public override object Transform(CommonTree tree, object parent)
        {
            // The call is built before the parent is examined and is dropped if no case matches.
            Call call = new Call();

            if (parent is IStatementContainer)
            {
                IStatementContainer container = (IStatementContainer)parent;
                // Returns whatever the container's Add gives back rather than the local call.
                return container.Add(call);
            }
            else
            {
                if (parent is Negation)
                {
                    Negation negation = parent as Negation;
                    negation.Term = call;
                    return negation.Term;
                }
                if (parent is InterruptDeclaration)
                {
                    ((InterruptDeclaration)parent).Call = call;
                    return call;
                }
                if (parent is Trigger)
                {
                    ((Trigger)parent).Call = call;
                    return call;
                }
                if (parent is GeometricOperandCall)
                {
                    ((GeometricOperandCall)parent).Call = call;
                    return call;
                }
            }
            // Reached only when the parent matches none of the five cases above.
            return base.Transform(tree, parent);
        }
    }
}
