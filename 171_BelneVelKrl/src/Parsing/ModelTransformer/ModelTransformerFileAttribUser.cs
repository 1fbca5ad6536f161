/*
 * Adds a FileHeaderUser to a Src or Dat parent, taking the user id from the token text. Other
 * parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerFileAttribUser : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Src s = parent as Src;
            if (s != null)
            {
                // This drops the first five characters and any leading spaces. If nothing remains,
                // IdString is null rather than empty; for example, five characters followed only
                // by spaces give null.
                string user = tree.Text.Remove(0, 5).TrimStart(' ');
                FileHeaderUser u = new FileHeaderUser { IdString = string.IsNullOrEmpty(user) ? null : user };
                s.Add(u);
                return u;
            }
            Dat d = parent as Dat;
            if (d != null)
            {
                string user = tree.Text.Remove(0, 5).TrimStart(' ');
                FileHeaderUser u = new FileHeaderUser { IdString = string.IsNullOrEmpty(user) ? null : user };
                d.Add(u);
                return u;
            }
            return base.Transform(tree, parent);
        }
    }
}
