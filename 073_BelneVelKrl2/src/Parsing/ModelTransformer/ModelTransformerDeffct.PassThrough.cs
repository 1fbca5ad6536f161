/*
 * Creates no model node: the parent is returned unchanged, whatever the tree holds.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerDeffct : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            return parent;
        }
    }
}
