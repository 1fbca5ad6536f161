/*
 * Appends a new Confirm to a statement container and returns the result of the container's Add;
 * any other parent goes to the typed fallback for Confirm.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerConfirm : BaseModelTransformer
    {
        //Can be instruction (i.e. a complete KrlConfirm), or an Expression
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is IStatementContainer)
            {
                IStatementContainer container = (IStatementContainer)parent;
                return container.Add(new Confirm());
            }
            return TransformerFallback<Confirm>(tree, parent);
        }
    }
}
