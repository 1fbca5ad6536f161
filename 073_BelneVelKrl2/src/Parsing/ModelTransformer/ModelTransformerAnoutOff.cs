/*
 * Builds an AnalogOutput with Switch set to IoMode.Off, in the same way as the analog input off
 * transformer. A statement container parent receives the node through Add, and Add's result
 * becomes the new parent. Any other parent is handed to TransformerFallback.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the 'ANOUT OFF' command.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [
        ModelTransformer(30738),
        ModelTransformer(30740),
        ModelTransformer(30842)
    ]
    internal class ModelTransformerAnoutOff : BaseModelTransformer
    {
        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                return statementParent.Add(new AnalogOutput() { Switch = Contracts.IoMode.Off });
            }

            // The fallback result is cast to AnalogOutput, so it must be one. Off is applied after
            // the call so that this path matches the container path.
            AnalogOutput analogOutput = (AnalogOutput)TransformerFallback<AnalogOutput>(tree, parent);
            analogOutput.Switch = Contracts.IoMode.Off;

            return analogOutput;
        }
    }
}
