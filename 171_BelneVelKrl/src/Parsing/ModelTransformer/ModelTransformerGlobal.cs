/*
 * Marks its parent as global. An Interrupt only gets its Global flag, and null is returned. A
 * DeclarationWithModifiers or Function also gets a new Global(true) stored as GlobalStatement, and
 * that object is returned. Checks run in the order interrupt, declaration, function, and unmatched
 * parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerGlobal : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Interrupt)
            {
                (parent as Interrupt).Global = true;
                return null;
            }

            if (parent is DeclarationWithModifiers)
            {
                (parent as DeclarationWithModifiers).Global = true;
                DeclarationWithModifiers decl = parent as DeclarationWithModifiers;
                Global glob = new Global(true);
                decl.GlobalStatement = glob;
                return glob;
            }
            Function fct = parent as Function;
            if (fct != null)
            {
                fct.Global = true;
                Global glob = new Global(true);
                fct.GlobalStatement = glob;
                return glob;
            }
            return base.Transform(tree, parent);
        }
    }
}
