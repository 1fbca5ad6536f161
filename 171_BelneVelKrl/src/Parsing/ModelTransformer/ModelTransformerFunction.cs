/*
 * Creates a Function tied to the Src parent's Module, adds it to that Src and returns it.
 * ModelTransformerId later sets its Id and Name; other parents go to the base.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerFunction : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Src src = parent as Src;
            if (src != null)
            {
                Function fct = new Function(src.Module);
                src.Add(fct);
                return fct;
            }
            return base.Transform(tree, parent);
        }
    }
}
