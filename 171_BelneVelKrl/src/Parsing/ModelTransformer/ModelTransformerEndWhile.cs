/*
 * Creates a new EndWhile, sets it on a While parent, and returns it. Any other parent is reported
 * as an error.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEndWhile : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var whileStmt = parent as While;
            if (whileStmt != null)
            {
                var end = new EndWhile();
                whileStmt.EndWhile = end;
                return end;
            }
            return base.Transform(tree, parent);
        }
    }
}
