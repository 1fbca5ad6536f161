/*
 * Appends a new path part to the parent IdReference's Path, so parts follow tree order, and
 * returns it so its name can be set; other parents go to base.Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerIdReferencePathPart : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if(parent is IdReference)
            {
                var result = new IdReferencePathPart((IdReference) parent);
                ((IdReference)parent).Path.Add(result);
                return result;
            }
            return base.Transform(tree, parent);
        }
    }
}
