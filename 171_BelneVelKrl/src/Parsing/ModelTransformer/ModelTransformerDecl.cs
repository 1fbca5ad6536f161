/*
 * Sets the Decl flag on a declaration with or without a preset.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDecl : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            // The two declaration kinds are checked separately and handled the same way.
            var declarationWithoutPreset = parent as DeclarationWithoutPreset;
            if (declarationWithoutPreset != null)
            {
                declarationWithoutPreset.Decl = true;
                // Returns null in both branches because the flag needs no child object.
                return null;
            }

            var declarationWithPreset = parent as DeclarationWithPreset;
            if (declarationWithPreset != null)
            {
                declarationWithPreset.Decl = true;
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
