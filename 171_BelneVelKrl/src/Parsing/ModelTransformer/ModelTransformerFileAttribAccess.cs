/*
 * Adds a FileHeaderAccess to a Src or Dat parent's header entries and returns it. The access id
 * arrives through ModelTransformerId, which sets IdString when a FileHeaderAccess is its parent.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerFileAttribAccess : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Src s = parent as Src;
            if (s != null)
            {
                FileHeaderAccess a = new FileHeaderAccess();
                s.Add(a);
                return a;
            }
            Dat d = parent as Dat;
            if (d != null)
            {
                FileHeaderAccess a = new FileHeaderAccess();
                d.Add(a);
                return a;
            }
            return base.Transform(tree, parent);
        }
    }
}
