namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Marks a declaration list as public and returns the modifier so its children attach to it.
    /// </summary>
    internal class ModelTransformerPublic : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            DeclarationList declarationList = parent as DeclarationList;
            if (declarationList != null)
            {
                declarationList.PublicModifier = new PublicModifier();
                return declarationList.PublicModifier;
            }

            return base.Transform(tree, parent);
        }
    }
}
