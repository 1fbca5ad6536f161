/*
 * Records constant array dimensions on an Id or a ParameterDefinition's Id.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerArrayIndexConst : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var idConstant = parent as Id;
            if (idConstant != null)
            {
                // A childless node adds 0 as the dimension. A node with children returns the Id
                // itself so that its children add the values.
                if (tree.Children == null)
                {
                    idConstant.Indices.Add(0);
                    return null;
                }
                return parent;
            }

            var parameterDefinition = parent as ParameterDefinition;
            if (parameterDefinition != null)
            {
                // Always adds 0, whether or not the node has children.
                parameterDefinition.Id.Indices.Add(0);
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
