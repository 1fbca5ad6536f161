/*
 * Decides which object an array node's children attach to. Only a DeclArrayPreset parent gets a
 * new IdReference; the other accepted parents are reused.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerArray : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var declarationArrayPreset = parent as DeclArrayPreset;
            if (declarationArrayPreset != null)
            {
                // The new reference is bound to the current Module.
                declarationArrayPreset.IdReference = new IdReference { Module = Module };
                return declarationArrayPreset.IdReference;
            }

            // An AggregateComponent hands back its existing IdReference, and nothing new is
            // created.
            if (parent is AggregateComponent)
                return (parent as AggregateComponent).IdReference;

            // For these parent types the array node adds no object of its own, so its children
            // attach straight to the same parent.
            if (parent is StrucItem)
                return parent;

            if (parent is IdReference)
                return parent;

            if (parent is IdReferencePathPart)
                return parent;

            if (parent is ParameterDefinition)
                return parent;

            return base.Transform(tree, parent);
        }
    }
}
