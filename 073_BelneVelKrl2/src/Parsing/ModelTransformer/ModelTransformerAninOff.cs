/*
 * Turns the node into an AnalogInput whose Switch is IoMode.Off. Under a statement container, the
 * new node goes through Add, and whatever Add returns becomes the new parent. Under any other
 * parent, TransformerFallback builds the node and Off is set on it afterwards.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the 'ANIN OFF' command.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [
        ModelTransformer(30534),
        ModelTransformer(30536),
        ModelTransformer(30550),
        ModelTransformer(30841),
        ModelTransformer(31384)
    ]
    internal class ModelTransformerAninOff : BaseModelTransformer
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
                return statementParent.Add(new AnalogInput() { Switch = Contracts.IoMode.Off });
            }

            // The cast requires the fallback's result to be an AnalogInput. Switch is set after
            // the call so that both paths produce an Off node.
            AnalogInput analogInput = (AnalogInput)TransformerFallback<AnalogInput>(tree, parent);
            analogInput.Switch = Contracts.IoMode.Off;

            return analogInput;
        }
    }
}
