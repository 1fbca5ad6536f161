/*
 * For a DeclarationList parent, appends a new DeclarationWithPreset to its Items and returns it so
 * that child nodes fill it; any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerVarInit : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is DeclarationList )
            {
                DeclarationList parentDf = parent as DeclarationList;

                DeclarationWithPreset newDeclaration = new DeclarationWithPreset();

                parentDf.Items.Add( newDeclaration );

                return newDeclaration;
            }

            return base.Transform( tree, parent );
        }
    }
}
