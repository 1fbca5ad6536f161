/*
 * Marks a declaration with modifiers as Const and returns it so that following child nodes keep
 * filling the same declaration.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerConst : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is DeclarationWithModifiers)
            {
                (parent as DeclarationWithModifiers).Const = true;
                return parent;
            }
            return base.Transform(tree, parent);
        }
    }
}
