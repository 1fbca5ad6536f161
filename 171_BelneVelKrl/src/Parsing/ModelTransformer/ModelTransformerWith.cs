/*
 * Routes child assignment nodes to the right list. For a SplineSegment, Spline or SplinePtp
 * parent, checked in that order, it returns that object's Assignments collection as the new
 * parent. Any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerWith : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            SplineSegment ssParent = parent as SplineSegment;

            if( ssParent != null )
            {
                return ssParent.Assignments;
            }

            Spline splineParent = parent as Spline;

            if( splineParent != null )
            {
                return splineParent.Assignments;
            }

            SplinePtp splinePtpParent = parent as SplinePtp;

            if( splinePtpParent != null )
            {
                return splinePtpParent.Assignments;
            }

            return base.Transform( tree, parent );
        }
    }
}
