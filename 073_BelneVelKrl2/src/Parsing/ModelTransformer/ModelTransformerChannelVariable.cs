/*
 * When the parent is a Channel, attaches a new ChannelVariableId with no Id yet and returns it as
 * the node produced for this tree. Any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerChannelVariable : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Channel)
            {
                (parent as Channel).VariableName = new ChannelVariableId(null);
                return ((Channel)parent).VariableName;
            }
            return base.Transform(tree, parent);
        }
    }
}
