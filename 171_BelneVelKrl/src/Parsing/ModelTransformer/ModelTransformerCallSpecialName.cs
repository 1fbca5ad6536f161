/*
 * Overwrites a Call's FunctionName with the fixed name passed to the constructor, replacing any
 * earlier value.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerCallSpecialName : BaseModelTransformer
    {
        private readonly string specialName;

        public ModelTransformerCallSpecialName(string specialName)
        {
            this.specialName = specialName;
        }

        public override object Transform(CommonTree tree, object parent)
        {
            var call = parent as Call;
            if (call != null)
            {
                call.FunctionName = specialName;
                // Returns null because the name node has no child nodes to receive.
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
