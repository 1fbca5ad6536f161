/*
 * Stores the blending parameter passed to the constructor as BlendingParameterSecond on a
 * MovementBase parent. Any other parent is reported as an error.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerBlendingParameterSecond : BaseModelTransformer
    {
        private readonly BlendingParameters blendingParameter;


        public ModelTransformerBlendingParameterSecond(BlendingParameters blendingParameter)
        {
            this.blendingParameter = blendingParameter;
        }

        public override object Transform(CommonTree tree, object parent)
        {
            var movementBase = parent as MovementBase;
            if (movementBase != null)
            {
                // Returns null because the value comes from the constructor and not from child
                // nodes.
                movementBase.BlendingParameterSecond = blendingParameter;
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
