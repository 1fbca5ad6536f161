/*
 * Replaces a Channel's VariableName with a new ChannelVariableId built with null. It returns that
 * object so the child nodes can fill it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerChannelVariable : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Channel)
            {
                (parent as Channel).VariableName = new ChannelVariableId(null);
                return (parent as Channel).VariableName;
            }
            return base.Transform(tree, parent);
        }
    }
}
