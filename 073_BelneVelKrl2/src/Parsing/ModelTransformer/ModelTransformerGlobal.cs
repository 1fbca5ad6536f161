/*
 * Applies the GLOBAL modifier to the parent declaration. Interrupt declarations only get a flag.
 * Declarations with modifiers get a Global marker object, plus an error when the current file is
 * not a data file. Functions get both the flag and the marker. Any other parent goes to
 * base.Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerGlobal : BaseModelTransformer
    {

        public override object Transform(CommonTree tree, object parent)
        {
            // InterruptDeclaration is tested first, so a parent of that type only gets the flag;
            // null is returned because there is no node for further children.
            if(parent is InterruptDeclaration)
            {
                ((InterruptDeclaration)parent).Global = true;
                return null;
            }
            if(parent is DeclarationWithModifiers)
            {
                var result = new Global();
                ((DeclarationWithModifiers)parent).GlobalModifier = result;
                // The modifier is stored before the check, so the model stays complete even when
                // the error is reported; the message covers 6 characters starting at the 1-based
                // column.
                if(IsDatfile != true)
                {
                    ErrorStrategy.ReportError(ErrorSource.Transformer, File,
                        new Message(File, Resources.InvalidGlobalModifierInSourcefile, tree.Line,
                        tree.CharPositionInLine + 1, 6));
                }
                return result;
            }
            if(parent is Function)
            {
                ((Function)parent).Global = true;
                // A function keeps both the Global flag and a Global node, and the node is
                // returned as the result.
                var result = new Global();
                ((Function)parent).GlobalStatement = result;
                return result;
            }
            return base.Transform(tree, parent);
        }
    }
}
