/*
 * When the parent is a Trigger, the node is passed through: the Trigger itself is returned, so
 * child nodes attach to it directly. Other parents go to the base Transform.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30581)]
    internal class ModelTransformerArithmeticFactor : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Trigger)
            {
                return parent;
            }

            return base.Transform(tree, parent);
        }
    }
}
