/*
 * Adds an empty FileHeaderMinorRevision to a Src or Dat parent and returns it; the token text is
 * not read here. Other parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerFileAttribRel : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Src)
            {
                FileHeaderMinorRevision avs = new FileHeaderMinorRevision();
                (parent as Src).Add(avs);
                return avs;
            }
            if (parent is Dat)
            {
                FileHeaderMinorRevision avs = new FileHeaderMinorRevision();
                (parent as Dat).Add(avs);
                return avs;
            }
            return base.Transform(tree, parent);
        }
    }
}
