namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Makes a Ptp move marked as relative, either in the container or via the fallback.
    /// </summary>
    internal class ModelTransformerPtpRel : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            IStatementContainer statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                return statementContainer.Add(new Ptp { IsRelative = true });
            }

            // The cast assumes the fallback returns a Ptp.
            Ptp ptp = (Ptp)this.TransformerFallback<Ptp>(tree, parent);
            ptp.IsRelative = true;
            return ptp;
        }
    }
}
