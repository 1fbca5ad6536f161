/*
 * Adds one index slot to an array reference. Under an IdReference, a node with no children records
 * a null index and returns null. Otherwise a new Addition is appended to Indices and returned as
 * the parent for the index expression. Under an IdReferencePathPart, the same choice is passed to
 * AddIndex, and its result is returned.
 */
using System;
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [
        ModelTransformer(30861),
        ModelTransformer(31383)
    ]
    internal class ModelTransformerArrayIndex : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            IdReference idReferenceParent = parent as IdReference;

            if (idReferenceParent != null)
            {
                // A null child list and an empty one are treated alike here.
                if (tree.Children == null || tree.Children.Count < 1)
                {
                    idReferenceParent.Indices.Add(null);
                    return null;
                }

                Addition addition = new Addition();
                idReferenceParent.Indices.Add(addition);
                return addition;
            }
            else
            {
                IdReferencePathPart idReferencePathPartParent = parent as IdReferencePathPart;

                if (idReferencePathPartParent != null)
                {
                    return idReferencePathPartParent.AddIndex(tree.Children == null || tree.Children.Count < 1 ? null : new Addition());
                }
            }

            return base.Transform(tree, parent);
        }
    }
}
