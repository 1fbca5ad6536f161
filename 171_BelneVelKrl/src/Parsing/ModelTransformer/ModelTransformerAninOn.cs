/*
 * Appends a new AninOn statement to any statement container and returns it. Other parent types are
 * reported as errors.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerAninOn : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                var aninOn = new AninOn();
                statementContainer.AddStatement(aninOn);
                return aninOn;
            }

            return base.Transform(tree, parent);
        }
    }
}
