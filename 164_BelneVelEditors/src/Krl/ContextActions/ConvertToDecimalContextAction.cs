/*
 * Converts the character or integer literal under the caret to decimal notation through the base
 * ConvertTo helper. Availability is checked per literal kind, and any exception while reading the
 * cached model counts as unavailable. Execute converts whichever of the two kinds the current
 * element matches.
 */
using System;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class ConvertToDecimalContextAction : LiteralConversionContextAction
    {
        public override string Id { get; } = "ConvertToDecimalContextAction";

        public override string Title { get; } = Properties.Resources.ConvertToDecimalContextAction;

        public ConvertToDecimalContextAction([NotNull] IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override void Execute(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            IKrlConstantChar constantChar = krlInfo.CurrentElement as IKrlConstantChar;

            if (constantChar != null)
            {
                ConvertTo(constantChar, KrlCharacterFormat.Decimal);
            }

            IKrlConstantInteger constantInteger = krlInfo.CurrentElement as IKrlConstantInteger;

            if (constantInteger != null)
            {
                ConvertTo(constantInteger, KrlNumberFormat.Decimal);
            }
        }

        public override bool IsAvailable(EditorContext context)
        {
            try
            {
                // A null KrlInfo throws and is caught below; a null CurrentElement falls through
                // to false.
                return IsAvailable(context.GetCached<KrlInfo>().CurrentElement);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsAvailable(IKrlNode currentElement)
        {
            if (currentElement is IKrlConstantChar krlConstantChar)
            {
                // Characters use a bitwise flag test, so any format containing the Decimal bit
                // hides the action.
                return !krlConstantChar.Format.HasFlag(KrlCharacterFormat.Decimal);
            }

            if (currentElement is IKrlConstantInteger krlConstantInteger)
            {
                // Integers compare the whole value instead: a NumberFormat that combines Decimal
                // with other bits is not equal to Decimal, so it still offers the conversion.
                return krlConstantInteger.NumberFormat != KrlNumberFormat.Decimal;
            }

            return false;
        }
    }
}
