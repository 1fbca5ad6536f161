namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Makes an empty Addition as the trigger's PRIO expression; later children fill in its
    /// operands.
    /// </summary>
    internal class ModelTransformerPrio : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Trigger trigger = parent as Trigger;
            if (trigger != null)
            {
                Addition add = new Addition();
                trigger.PrioExpression = add;
                return add;
            }

            return base.Transform(tree, parent);
        }
    }
}
