/*
 * Creates a new EndSpline, sets it on a Spline parent, and returns it. Any other parent is
 * reported as an error.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEndSpline : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var spline = parent as Spline;
            if (spline != null)
            {
                var endSpline = new EndSpline();
                spline.EndSpline = endSpline;
                return endSpline;
            }
            return base.Transform(tree, parent);
        }
    }
}
