namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Builds a Function marked as a program, adds it to the Src and switches the scope to it.
    /// </summary>
    internal class ModelTransformerProgram : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Src src = parent as Src;
            if (src != null)
            {
                Function function = new Function(src.Module.AsModule()) {IsProgram = true};
                src.Add(function);
                // The scope switch lets later declarations and statements resolve against this
                // function.
                this.SwitchScope(function);
                return function;
            }

            return this.TransformerFallback<Function>(tree, parent, o => o.IsProgram = true);
        }
    }
}
