using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the 'ANOUT ON' command.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30741)]
    internal class ModelTransformerAnoutOn : BaseModelTransformer
    {
        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // No Switch is assigned, so the output keeps its default mode for the ON command.
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                return statementParent.Add(new AnalogOutput());
            }

            return TransformerFallback<AnalogOutput>(tree, parent);
        }
    }
}
