/*
 * Appends a new AnoutOff statement to any statement container and returns it. Other parent types
 * are reported as errors.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerAnoutOff : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                var anoutOff = new AnoutOff();
                statementContainer.AddStatement(anoutOff);
                return anoutOff;
            }
            return base.Transform(tree, parent);
        }
    }
}
