/*
 * Attaches an IdReference to the model node that is its parent, choosing by the parent's type. An
 * IdReference parent is returned as it is. A Negation gets a fresh Read reference as its term. A
 * GeometricOperandId or an Assignment gets the reference built up front, marked Write for an
 * assignment. Any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transform a reference.
    /// </summary>
    internal class ModelTransformerIdReferenceWithPath : BaseModelTransformer
    {
        /// <summary>
        /// Transform an Id-Reference.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The parent of the new reference.</param>
        /// <returns>The new reference.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
                if (parent is IdReference)
                {
                    // The existing reference is returned, so this node adds no second reference.
                    return parent;
                }

                IdReference reference = new IdReference {Module = this.Module };

                var negation = parent as Negation;
                if (negation != null)
                {
                    // there must be a Read-AccessMode
                    negation.Term = new IdReference { Module = this.Module, AccessMode = AccessMode.Read };
                    // The reference built above is not used on this path; the negation's term is
                    // returned in its place.
                    return negation.Term;
                }

                var geomId = parent as GeometricOperandId;
                if (geomId != null)
                {
                    geomId.IdReference = reference;
                    return reference;
                }

                var assignment = parent as Assignment;
                if (assignment != null)
                {
                    // Assignment references are Write, unlike the Read one made under a negation.
                    reference.AccessMode = AccessMode.Write;
                    assignment.IdReference = reference;
                    return reference;
                }

                return base.Transform(tree, parent);
            }
        }
}
