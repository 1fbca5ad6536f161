/*
 * Creates a DeclarationWithoutPreset for a declaration list or a function and returns it so its
 * child nodes can fill it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDeclarationWithoutPresetSrc : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var declarationList = parent as DeclarationList;
            if (declarationList != null)
            {
                var declaration = new DeclarationWithoutPreset();
                declarationList.Items.Add(declaration);
                return declaration;
            }

            var function = parent as Function;
            if (function != null)
            {
                var declaration = new DeclarationWithoutPreset();
                // A function receives the declaration wrapped in a DeclarationStatement. The
                // unwrapped declaration is returned.
                function.Statements.Add(new DeclarationStatement(declaration));
                return declaration;
            }
            return base.Transform(tree, parent);
        }
    }
}
