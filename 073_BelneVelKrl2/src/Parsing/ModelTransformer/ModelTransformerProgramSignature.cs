namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Adds nothing; the parent passes through, so the signature's children go straight to the
    /// enclosing object.
    /// </summary>
    internal class ModelTransformerProgramSignature : BaseModelTransformer 
    {
        #region Methods (1)

        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            return parent;
        }

        #endregion Methods
    }
}
