/*
 * Gives a parent If a new IfElse as its else branch, replacing any earlier one, and returns it;
 * other parents defer to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerElse : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            If ifExpression = parent as If;
            if (ifExpression != null)
            {
                IfElse elseExpression = new IfElse();
                ifExpression.ElseStatements = elseExpression;
                return elseExpression;
            }
            return base.Transform(tree, parent);
        }
    }
}
