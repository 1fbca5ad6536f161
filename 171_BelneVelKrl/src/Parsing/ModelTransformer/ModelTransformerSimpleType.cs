/*
 * Turns a simple type node into a BaseDataType of the base type given at construction. It assigns
 * that type to a parent implementing IDataTypedItem and returns it for child nodes; any other
 * parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerSimpleType : BaseModelTransformer
    {
        private readonly BaseTypeEnum baseType;

        public ModelTransformerSimpleType( BaseTypeEnum baseType )
        {
            this.baseType = baseType;
        }

        public override object Transform( CommonTree tree, object parent )
        {
            IDataTypedItem dataTypedItem = parent as IDataTypedItem;

            if( dataTypedItem != null )
            {
                BaseDataType newDataType = new BaseDataType( baseType );

                dataTypedItem.Type = newDataType;

                return newDataType;
            }

            return base.Transform( tree, parent );
        }
    }
}
