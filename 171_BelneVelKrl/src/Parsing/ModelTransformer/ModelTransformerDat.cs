/*
 * Returns the existing Dat of a Module parent, so no new object is created.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDat : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Module)
            {
                var module = parent as Module;
                return module.Dat;
            }
            return base.Transform(tree, parent);
        }
    }
}
