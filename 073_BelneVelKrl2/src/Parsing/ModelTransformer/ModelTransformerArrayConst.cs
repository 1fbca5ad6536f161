/*
 * Marks declarations as arrays. For an Id inside a VariableDeclaration, the declared type is
 * wrapped in ArrayOf and the Id stays the parent. A ParameterDefinition yields its Id, and an
 * ExtFctP yields a new, unattached Id.
 */
using System;
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30834)]
    internal class ModelTransformerArrayConst : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Id id = parent as Id;

            if (id != null)
            {
                VariableDeclaration declaration = id.Parent as VariableDeclaration;

                // The IsArray check makes a type T become ArrayOf(T) only once. A type that is
                // already an array is left as it is.
                if (declaration != null && !declaration.Type.IsArray())
                {
                    declaration.Type = new ArrayOf(declaration.Type) { Module = Module };
                }

                return parent;
            }

            ParameterDefinition parameterDefinition = parent as ParameterDefinition;

            if (parameterDefinition != null)
            {
                return parameterDefinition.Id;
            }

            if (parent is ExtFctP)
            {
                return new Id();
            }

            return base.Transform(tree, parent);
        }
    }
}
