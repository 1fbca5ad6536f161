/*
 * Appends a new Circ with Relative set to true to any statement container and returns it for its
 * child nodes.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerCircRel : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                var circ = new Circ { Relative = true };
                statementContainer.AddStatement(circ);
                return circ;
            }
            return base.Transform(tree, parent);
        }
    }
}
