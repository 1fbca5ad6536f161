/*
 * For a For parent, creates a new Assignment as the loop's From and returns it; other parents go
 * to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerForFrom : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            For f = parent as For;
            if (f != null)
            {
                f.From = new Assignment();
                return f.From;
            }

            return base.Transform(tree, parent);
        }
    }
}
