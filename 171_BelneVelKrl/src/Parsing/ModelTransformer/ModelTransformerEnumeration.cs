/*
 * Creates an Enumeration in a DeclarationList or a Function and returns it so that member nodes
 * can be added to it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEnumeration : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is DeclarationList)
            {
                var enumeration = new Enumeration();
                // Only in a DeclarationList does the enumeration get a CustomDataType typed as
                // Enum with an empty name. In a Function, Type is left unset.
                enumeration.Type = new CustomDataType("", KnownCustomTypes.Enum);
                (parent as DeclarationList).Items.Add(enumeration);
                return enumeration;
            }

            if (parent is Function)
            {
                var enumeration = new Enumeration();
                (parent as Function).Statements.Add(new DeclarationStatement(enumeration));
                return enumeration;
            }
            return base.Transform(tree, parent);
        }
    }
}
