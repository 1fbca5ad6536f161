/*
 * Turns a header parameter token into a FileHeaderParameter on a Src or Dat parent. The first
 * seven characters of the token text are dropped and the rest is split into key and value.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerFileAttribParam : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Src s = parent as Src;
            if (s != null)
            {
                FileHeaderParameter header = new FileHeaderParameter();
                // Split cuts at every '=', and only the first two pieces are used: with 'k=v=w'
                // left after the prefix, Key is 'k' and Value is 'v'.
                string[] param = tree.Text.Substring(7).Split('=');
                header.Key = param[0];
                header.Value = param[1];
                s.Add(header);
                return header;
            }
            Dat d = parent as Dat;
            if (d != null)
            {
                FileHeaderParameter header = new FileHeaderParameter();
                string[] param = tree.Text.Substring(7).Split('=');
                header.Key = param[0];
                header.Value = param[1];
                d.Add(header);
                return header;
            }
            return base.Transform(tree, parent);
        }
    }
}
