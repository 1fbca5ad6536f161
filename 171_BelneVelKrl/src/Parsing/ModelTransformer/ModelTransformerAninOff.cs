/*
 * Appends a new AninOff statement to any statement container and returns it. Other parent types
 * are reported as errors.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerAninOff : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                var aninOff = new AninOff();
                statementContainer.AddStatement(aninOff);
                return aninOff;
            }
            return base.Transform(tree, parent);
        }
    }
}
