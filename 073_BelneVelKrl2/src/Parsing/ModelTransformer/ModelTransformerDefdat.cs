/*
 * Starts the declaration section of a data file: a new DeclarationList tied to the transformer's
 * Module is added to the Dat and passed to SwitchScope. Other parents defer to the base
 * transformer.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDefdat : BaseModelTransformer
    {
        //This transformation should always happen after ModelTransformerDat
        public override object Transform(CommonTree tree, object parent)
        {
            Dat dat = parent as Dat;
            if (dat != null)
            {
                DeclarationList datFile = new DeclarationList(Module);
                dat.Add(datFile);
                // The enddat transformer later passes null to SwitchScope.
                SwitchScope(datFile);
                return datFile;
            }
            return base.Transform(tree, parent);
        }
    }
}
