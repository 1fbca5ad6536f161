/*
 * Adds an EnumerationItem named by the token text to an Enumeration parent and returns the item.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDeclarationEnumMember : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Enumeration)
            {
                var enumeration = parent as Enumeration;
                var enumerationMember = new EnumerationItem(tree.Text);
                // Items are appended in source order, so the list position follows the declaration
                // order.
                enumeration.Items.Add(enumerationMember);
                return enumerationMember;
            }
            return base.Transform(tree, parent);
        }
    }
}
