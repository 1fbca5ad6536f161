/*
 * Records a header comment on a Src or Dat parent as a FileHeaderComment added to that file. Other
 * parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerFileAttribComment : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Src s = parent as Src;
            if (s != null)
            {
                FileHeaderComment comm = new FileHeaderComment();
                // The comment is the token text minus its first nine characters; for example, a
                // 12-character token leaves its last 3 characters.
                comm.Comment = tree.Text.Substring(9);
                s.Add(comm);
                return comm;
            }
            if (parent is Dat)
            {
                FileHeaderComment comm = new FileHeaderComment();
                comm.Comment = tree.Text.Substring(9);
                (parent as Dat).Add(comm);
                return comm;
            }
            return base.Transform(tree, parent);
        }
    }
}
