using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the 'ANIN ON' command.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30539)]
    internal class ModelTransformerAninOn : BaseModelTransformer
    {
        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // With no Switch set, the analog input keeps the model's default mode, which this
            // transformer relies on to mean ON.
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                return statementParent.Add(new AnalogInput());
            }

            return TransformerFallback<AnalogInput>(tree, parent);
        }
    }
}
