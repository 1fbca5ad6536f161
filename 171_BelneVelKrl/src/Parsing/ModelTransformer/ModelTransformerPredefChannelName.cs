/*
 * Gives the enclosing Channel a new PredefChannelName constructed with null and returns it so that
 * the name's child nodes fill it.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerPredefChannelName : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      Channel channel = parent as Channel;
      if(channel != null)
      {
        channel.PredefChannelName = new PredefChannelName(null);
        return channel.PredefChannelName;
      }
      return base.Transform(tree, parent);
    }
  }
}
