/*
 * Returns a fresh AnoutParameter when the parent is an AnalogOutput, without attaching it to that
 * output. Any other parent goes to the base Transform.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(31071)]
    internal class ModelTransformerAnoutParameter : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is AnalogOutput)
            {
                return new AnoutParameter();
            }

            return base.Transform(tree, parent);
        }
    }
}
