using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transformer for an enum member in a declaration.
    /// The enum member is added to the enum declaration.
    /// </summary>
    class ModelTransformerDeclarationEnumMember : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is EnumDeclaration)
            {
                EnumDeclaration enumDeclaration = (EnumDeclaration)parent;

                EnumerationItem member = new EnumerationItem(GetText(tree));
                // The value returned by AddMember becomes the parent of the member's children.
                return enumDeclaration.AddMember(member);
            }
            return base.Transform(tree, parent);
        }

        /// <summary>
        /// An enum member node can carry its name as a child; without children its own text is the
        /// name.
        /// </summary>
        private static string GetText(CommonTree tree)
        {
            return tree.ChildCount > 0 ? tree.Children[0].Text : tree.Text;
        }
    }
}
