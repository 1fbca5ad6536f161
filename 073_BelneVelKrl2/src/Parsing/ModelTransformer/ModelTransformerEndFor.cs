/*
 * Gives a parent For an EndFor that links back to it and returns it; other parents go to the typed
 * fallback for EndFor.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerEndFor : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            For forExpression = parent as For;
            if (forExpression != null)
            {
                forExpression.EndFor = new EndFor { For = forExpression };
                return forExpression.EndFor;
            }
            return TransformerFallback<EndFor>(tree, parent);
        }
    }
}
