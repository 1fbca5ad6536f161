/*
 * When the parent is a Channel, gives it a fresh IdReference for its variable identifier and
 * returns that reference; other parents defer to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerChannelVariableName : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Channel channel = parent as Channel;

            if (channel != null)
            {
                channel.VariableIdentifier = new IdReference();
                return channel.VariableIdentifier;
            }
            return base.Transform(tree, parent);
        }
    }
}
