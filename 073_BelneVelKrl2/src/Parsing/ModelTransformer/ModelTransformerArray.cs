/*
 * Chooses the parent for the children of an array node. An ArrayInitialization gets a new
 * IdReference bound to the current Module, and that reference is returned. An AggregateComponent
 * hands back its existing IdReference. Struct members, references, path parts and parameter
 * definitions are returned unchanged. Anything else goes to the base Transform.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [
        ModelTransformer(30845),
        ModelTransformer(30844)
    ]
    internal class ModelTransformerArray : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            ArrayInitialization arrayInit = parent as ArrayInitialization;

            if (arrayInit != null)
            {
                // Assigning here replaces any IdReference the initialization already held.
                arrayInit.IdReference = new IdReference { Module = Module };
                return arrayInit.IdReference;
            }

            AggregateComponent aggregateComponent = parent as AggregateComponent;

            if (aggregateComponent != null)
            {
                return aggregateComponent.IdReference;
            }

            if (parent is StrucMember
                || parent is IdReference
                || parent is IdReferencePathPart
                || parent is ParameterDefinition)
            {
                return parent;
            }

            return base.Transform(tree, parent);
        }
    }
}
