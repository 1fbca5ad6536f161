/*
 * Creates a new EndLoop, sets it on a Loop parent, and returns it. Any other parent is reported as
 * an error.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEndLoop : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var loop = parent as Loop;
            if (loop != null)
            {
                var endLoop = new EndLoop();
                loop.EndLoop = endLoop;
                return endLoop;
            }
            return base.Transform(tree, parent);
        }
    }
}
