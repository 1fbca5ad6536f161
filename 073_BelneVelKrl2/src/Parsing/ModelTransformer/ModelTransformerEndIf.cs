/*
 * Creates an EndIf, hands it to the parent If through SetEndIf and returns it; other parents defer
 * to the base transformer.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerEndIf : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            If ifExpression = parent as If;
            if (ifExpression != null)
            {
                EndIf endIf = new EndIf();
                ifExpression.SetEndIf(endIf);
                return endIf;
            }
            return base.Transform(tree, parent);
        }
    }
}
