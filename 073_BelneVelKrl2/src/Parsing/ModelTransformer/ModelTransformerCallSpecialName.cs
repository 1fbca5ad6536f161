/*
 * Gives the Call being built a fixed identifier, chosen when the transformer is constructed, and
 * returns that identifier; for any other parent it defers to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerCallSpecialName : BaseModelTransformer
    {
        private readonly string specialName;

        public ModelTransformerCallSpecialName(string specialName)
        {
            this.specialName = specialName;
        }

        public override object Transform(CommonTree tree, object parent)
        {
            Call call = parent as Call;
            if (call != null)
            {
                // Replaces any Id the call already had.
                call.Id = new Id(specialName);
                return call.Id;
            }
            return base.Transform(tree, parent);
        }
    }
}
