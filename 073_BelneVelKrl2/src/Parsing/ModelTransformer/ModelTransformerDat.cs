/*
 * Creates a Dat marked as existing and bound to the parent Module when there is one; otherwise the
 * fallback receives a factory that builds one with a null module.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDat : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Module)
            {
                return new Dat((Module)parent) { Exists = true };
            }
            else
            {
                return TransformerFallback<Dat>(tree, parent, () => new Dat(null) { Exists = true });
            }
        }
    }
}
