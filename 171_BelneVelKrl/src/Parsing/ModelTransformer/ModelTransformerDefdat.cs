/*
 * Adds a new DeclarationList, bound to the Dat's Module, to a Dat parent and returns the list for
 * its declarations.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDefdat : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var datFile = parent as Dat;
            if (datFile != null)
            {
                var defdat = new DeclarationList(datFile.Module);
                datFile.Add(defdat);
                return defdat;
            }
            return base.Transform(tree, parent);
        }
    }
}
