/*
 * Marks a declaration with a CONST modifier and returns the modifier. Outside a data file it also
 * reports an error but still keeps the modifier. Other parents defer to the base transformer.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Properties;
using BelneVel.Krl2.Messenger;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerConst : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            DeclarationWithModifiers declarationWithModifiers = parent as DeclarationWithModifiers;

            if (declarationWithModifiers != null)
            {
                declarationWithModifiers.ConstantModifier = new Const();

                // Reports unless IsDatfile is exactly true; the message column is the one-based
                // start of the token, with a fixed length of 5.
                if (IsDatfile != true)
                    ErrorStrategy.ReportError(ErrorSource.Transformer, File, new Message(File, Resources.InvalidConstModifierInSourcefile, tree.Line, tree.CharPositionInLine + 1, 5));

                return declarationWithModifiers.ConstantModifier;
            }
            return base.Transform(tree, parent);
        }
    }
}
