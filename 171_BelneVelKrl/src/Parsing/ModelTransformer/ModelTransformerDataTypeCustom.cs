/*
 * Replaces the Type of any data-typed item with a new CustomDataType and returns that type for its
 * child nodes to fill.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDataTypeCustom : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is IDataTypedItem)
            {
                (parent as IDataTypedItem).Type = new CustomDataType();
                return (parent as IDataTypedItem).Type;
            }
            return base.Transform(tree, parent);
        }
    }
}
