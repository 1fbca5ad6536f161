/*
 * Sets the OnStart flag on the enclosing Trigger, StopWhen or ConstVel element and returns that
 * same element, so that nodes below this one keep writing to it.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerOnStart : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is Trigger)
      {
        ((Trigger)parent).OnStart = true;
        return parent;
      }
      else if (parent is StopWhen)
      {
        ((StopWhen)parent).OnStart = true;
        return parent;
      }
      else if (parent is ConstVel)
      {
        ((ConstVel)parent).OnStart = true;
        return parent;
      }
      return base.Transform(tree, parent);
    }
  }
}
