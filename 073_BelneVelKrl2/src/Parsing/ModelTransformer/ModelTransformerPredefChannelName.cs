/*
 * For a Channel parent, creates an empty PredefChannelName, stores it on the channel and returns
 * it. Other parents are passed to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerPredefChannelName : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var channel = parent as Channel;
            if (channel != null)
            {
                channel.PredefChannelName = new PredefChannelName(null);
                return channel.PredefChannelName;
            }

            return base.Transform(tree, parent);
        }
    }
}
