namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// For an ExtBase the existing Path object becomes the parent, so the children fill it in
    /// place.
    /// </summary>
    internal class ModelTransformerPath : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            ExtBase extBase = parent as ExtBase;
            if (extBase != null)
            {
                return extBase.Path;
            }

            return base.Transform(tree, parent);
        }
    }
}
