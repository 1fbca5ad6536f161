namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using System;
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Makes the Src for a module and marks it as existing; any parent other than a Module throws.
    /// </summary>
    internal class ModelTransformerSrc : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Module module = parent as Module;
            if (module != null)
            {
                return new Src(module) {Exists = true};
            }

            throw new InvalidOperationException("The Src-tree given to the ModelTransformerSrc may not have a parent. Dependencies to its module must be set later");
        }
    }
}
