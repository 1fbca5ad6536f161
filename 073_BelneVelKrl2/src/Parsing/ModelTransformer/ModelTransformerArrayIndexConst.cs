/*
 * Records array dimensions from constant index nodes. For an Id, a node without children adds 0 to
 * Indices and returns null, while a node with children keeps the Id as the parent. A
 * ParameterDefinition always gets 0 added to its Id's Indices and returns null.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30843)]
    internal class ModelTransformerArrayIndexConst : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Id id = parent as Id;

            if (id != null)
            {
                if (tree.Children == null)
                {
                    id.Indices.Add(0);
                    return null;
                }

                return parent;
            }

            ParameterDefinition parameterDefinition = parent as ParameterDefinition;

            if (parameterDefinition != null)
            {
                parameterDefinition.Id.Indices.Add(0);
                return null;
            }

            return base.Transform(tree, parent);
        }
    }
}
