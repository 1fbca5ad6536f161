/*
 * Gives a MoveEmi parent a new Expression as its Filter, replacing any earlier filter, and returns
 * it. Other parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerFlt : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            MoveEmi emi = parent as MoveEmi;
            if (emi != null)
            {
                emi.Filter = new Expression();
                return emi.Filter;
            }
            return base.Transform(tree, parent);
        }
    }
}
