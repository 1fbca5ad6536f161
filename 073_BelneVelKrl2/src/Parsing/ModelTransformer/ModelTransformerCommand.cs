/*
 * Builds every Command through the typed fallback, whatever the parent.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerCommand : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            return TransformerFallback<Command>(tree, parent);
        }
    }
}
