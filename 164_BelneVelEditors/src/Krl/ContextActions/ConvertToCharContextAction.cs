/*
 * Converts a literal under the caret to character notation (KrlCharacterFormat.Ascii) through the
 * base ConvertTo helper. Char constants qualify unless their format already has the Ascii flag.
 * Integer constants qualify only when their direct parent is a variable declaration of type CHAR.
 * Any exception during the check makes the action unavailable.
 */
using System;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class ConvertToCharContextAction : LiteralConversionContextAction
    {
        public override string Id { get; } = "ConvertToCharContextAction";

        public override string Title { get; } = Properties.Resources.ConvertToCharContextAction;

        public ConvertToCharContextAction([NotNull] IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override void Execute(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            IKrlConstantChar constantChar = krlInfo.CurrentElement as IKrlConstantChar;

            if (constantChar != null)
            {
                ConvertTo(constantChar, KrlCharacterFormat.Ascii);
            }

            IKrlConstantInteger constantInteger = krlInfo.CurrentElement as IKrlConstantInteger;

            if (constantInteger != null)
            {
                // An integer is given the character format rather than a number format, so the
                // base helper rewrites it in character notation.
                ConvertTo(constantInteger, KrlCharacterFormat.Ascii);
            }
        }

        public override bool IsAvailable(EditorContext context)
        {
            try
            {
                KrlInfo krlInfo = context.GetCached<KrlInfo>();

                if (krlInfo.CurrentElement is IKrlConstantChar krlConstantChar)
                {
                    return !krlConstantChar.Format.HasFlag(KrlCharacterFormat.Ascii);
                }

                if (krlInfo.CurrentElement is IKrlConstantInteger krlConstantInteger)
                {
                    // Only the immediate parent is checked; an integer nested deeper inside a
                    // declaration fails this test.
                    if (!(krlConstantInteger.Parent is IVariableDeclaration declaration))
                    {
                        return false;
                    }

                    // For example, an integer in a CHAR declaration is offered, while the same
                    // integer in an INT declaration is not.
                    return declaration.Type.Equals(BaseDataType.Char);
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
