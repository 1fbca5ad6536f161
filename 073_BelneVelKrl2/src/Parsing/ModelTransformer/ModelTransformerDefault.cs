/*
 * Makes a SwitchCase flagged as the default, stores it as the parent Switch's default and returns
 * it; other parents defer to the base transformer.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDefault : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Switch parentExpression = parent as Switch;
            if (parentExpression != null)
            {
                SwitchCase switchCase = new SwitchCase { IsDefaultCase = true };
                // A later default replaces an earlier one.
                parentExpression.Default = switchCase;

                return switchCase;
            }
            return base.Transform(tree, parent);
        }
    }
}
