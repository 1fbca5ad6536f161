/*
 * Stores a first blending parameter, fixed when the transformer is constructed, on a motion or
 * spline parent.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerBlendingParameterFirst : BaseModelTransformer
    {
        /// <summary>
        /// Each instance handles one blending value, so one transformer is needed per value.
        /// </summary>
        private readonly BlendingParameters blendingParameter;


        public ModelTransformerBlendingParameterFirst(BlendingParameters blendingParameter)
        {
            this.blendingParameter = blendingParameter;
        }

        public override object Transform(CommonTree tree, object parent)
        {
            // The checks run in order MovementBase, SplineSegment, Spline, SplinePtp, and the
            // first matching type wins.
            var movementBase = parent as MovementBase;
            if (movementBase != null)
            {
                movementBase.BlendingParameterFirst = blendingParameter;
                // Returns null in every branch because the value comes from the constructor and
                // not from child nodes.
                return null;
            }

            var splineSegment = parent as SplineSegment;
            if (splineSegment != null)
            {
                splineSegment.BlendingParameter = blendingParameter;
                return null;
            }

            var spline = parent as Spline;
            if (spline != null)
            {
                spline.BlendingParameter = blendingParameter;
                return null;
            }

            var splinePtp = parent as SplinePtp;
            if (splinePtp != null)
            {
                splinePtp.BlendingParameter = blendingParameter;
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
