/*
 * Appends one index slot to an IdReference or IdReferencePathPart. It returns the arithmetic
 * expression that the index's child nodes fill.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerArrayIndex : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var idReference = parent as IdReference;
            if (idReference != null)
            {
                // An index node with no children still adds a slot, but as null. This keeps
                // Indices.Count equal to the number of index nodes seen. Returning null leaves
                // nothing to attach to.
                if (tree.Children == null || tree.Children.Count < 1)
                {
                    idReference.Indices.Add(null);
                    return null;
                }
                // A non-empty index gets a new expression, appended in source order so that the
                // list position matches the index position.
                var expressionArithmetic = new ExpressionArithmetic();
                idReference.Indices.Add(expressionArithmetic);
                return expressionArithmetic;
            }

            var idReferencePathPart = parent as IdReferencePathPart;
            if (idReferencePathPart != null)
            {
                if (tree.Children == null || tree.Children.Count < 1)
                {
                    idReferencePathPart.Indices.Add(null);
                    return null;
                }
                var expressionArithmetic = new ExpressionArithmetic();
                idReferencePathPart.Indices.Add(expressionArithmetic);
                return expressionArithmetic;
            }
            return base.Transform(tree, parent);
        }
    }
}
