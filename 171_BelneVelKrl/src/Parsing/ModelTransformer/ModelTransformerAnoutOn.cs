/*
 * Appends a new AnoutOn statement to any statement container and returns it. Other parent types
 * are reported as errors.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerAnoutOn : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                var anoutOn = new AnoutOn();
                statementContainer.AddStatement(anoutOn);
                return anoutOn;
            }
            return base.Transform(tree, parent);
        }
    }
}
