namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Sets the OnStart flag on a Trigger, StopWhen or ConstVel and keeps that parent for the
    /// following children.
    /// </summary>
    internal class ModelTransformerOnStart : BaseModelTransformer 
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
                trigger.OnStart = true;
                // The parent is returned, not null, so the rest of the clause still attaches to
                // the same object.
                return parent;
            }

            StopWhen stopWhen = parent as StopWhen;
            if (stopWhen != null)
            {
                stopWhen.OnStart = true;
                return parent;
            }

            ConstVel position = parent as ConstVel;
            if (position != null)
            {
                position.OnStart = true;
                return parent;
            }

            return base.Transform(tree, parent);
        }
    }
}
