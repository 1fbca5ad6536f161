namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Opens a Multiplication as an operand of an Addition. Under a Trigger no node is made and the
    /// trigger stays the parent.
    /// </summary>
    internal class ModelTransformerMultiplication : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Addition addition = parent as Addition;
            if (addition != null)
            {
                Multiplication multiplication = new Multiplication();
                addition.Operands.Add(multiplication);
                return multiplication;
            }

            Trigger trigger = parent as Trigger;
            if (trigger != null)
            {
                // Returning the trigger lets the children attach to the trigger itself.
                return trigger;
            }

            return this.TransformerFallback<Multiplication>(tree, parent);
        }
    }
}
