namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    internal class ModelTransformerSimpleType : BaseModelTransformer 
    {
        private readonly BaseTypeEnum baseType;

        public ModelTransformerSimpleType(BaseTypeEnum baseType)
        {
            this.baseType = baseType;
        }

        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            IDataTypedItemInternal typedItem = parent as IDataTypedItemInternal;
            if (typedItem != null)
            {
                BaseDataType typeToSet = new BaseDataType(this.baseType);
                typedItem.SetType(typeToSet);
                return typeToSet;
            }

            return base.Transform(tree, parent);
        }
    }
}
