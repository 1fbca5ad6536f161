/*
 * When the parent is a Channel, gives it a fresh IdReference for its interface identifier and
 * returns that reference; other parents defer to the base transformer.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerChannelInterfaceName : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Channel channel = parent as Channel;

            if (channel != null)
            {
                channel.InterfaceIdentifier = new IdReference();
                return channel.InterfaceIdentifier;
            }
            return base.Transform(tree, parent);
        }
    }
}
