namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Makes a spline segment of type T. A spline block takes it as an entry; a plain container
    /// takes it as a statement.
    /// </summary>
    internal class ModelTransformerSplineSegment<T> : BaseModelTransformer
        where T : SplineSegment, new()
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param>
        /// <param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // One instance is made first and used by both branches; the fallback makes its own.
            SplineSegment splineSegment = new T();
            ISplineBlockInternals block = parent as ISplineBlockInternals;
            if (block != null)
            {
                return block.AddEntry(splineSegment);
            }

            IStatementContainer statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                // The segment is added to Statements directly, so container Add logic is skipped
                // and the segment itself is returned.
                statementContainer.Statements.Add(splineSegment);
                return splineSegment;
            }

            return this.TransformerFallback<T>(tree, parent);
        }
    }
}
