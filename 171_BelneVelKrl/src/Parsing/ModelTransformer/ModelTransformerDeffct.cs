/*
 * Returns the parent unchanged for any parent type, including null, and never logs an error.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDeffct : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            return parent;
        }
    }
}
