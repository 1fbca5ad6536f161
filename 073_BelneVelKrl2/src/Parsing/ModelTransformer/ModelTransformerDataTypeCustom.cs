/*
 * Creates a CustomDataType and sets it as the type of a parent that accepts one, then returns it;
 * under an Aggregate its Type is first set to Struc.
 */
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDataTypeCustom : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            CustomDataType customDataType = new CustomDataType();

            if (parent is Aggregate)
                customDataType.Type = KnownCustomTypes.Struc;

            // An Aggregate that does not accept a type still falls through to the base
            // transformer.
            IDataTypedItemInternal dataTypedItem = parent as IDataTypedItemInternal;
            if (dataTypedItem != null)
            {
                dataTypedItem.SetType(customDataType);
                return customDataType;
            }
            return base.Transform(tree, parent);
        }
    }
}
