namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Attaches a Negation to a Unary. Under a Trigger no node is made and children attach to the
    /// trigger itself.
    /// </summary>
    internal class ModelTransformerNegation : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Unary unary = parent as Unary;
            if (unary != null)
            {
                Negation negation = new Negation();
                // A Unary holds one Negation; a second one replaces the first.
                unary.Negation = negation;
                return negation;
            }

            Trigger trigger = parent as Trigger;
            if (trigger != null)
            {
                return trigger;
            }

            return this.TransformerFallback<Negation>(tree, parent);
        }
    }
}
