/*
 * Routes an array constant node to an Id. The parent itself, a ParameterDefinition's Id, or a
 * fresh Id for ExtFctP.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerArrayConst : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Id)
                return parent;

            if (parent is ParameterDefinition)
                return (parent as ParameterDefinition).Id;

            // The fresh Id is returned without being stored on the ExtFctP parent.
            if (parent is ExtFctP)
                return new Id();

            return base.Transform(tree, parent);
        }
    }
}
