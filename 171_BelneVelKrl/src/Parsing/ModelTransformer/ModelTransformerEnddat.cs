/*
 * Accepts an end-of-data token under a DeclarationList without changing the model. Other parents
 * produce an error.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEnddat : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is DeclarationList)
            {
                //Do nothing here
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
